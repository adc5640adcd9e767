/*
 * Carries the inputs for placing one trap: a connector from the first pick, a point from the
 * second, the family symbol to place and the trap type. All members are plain get/set properties
 * with no checks, and the references start as null.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using System.Windows.Forms;

namespace WelviVio.Revit
{
    public class LayTrapsParam
    {
        /// <summary>POST A定位到的Connector</summary>
        private Autodesk.Revit.DB.Connector conn = null;

        /// <summary>POST B定位到的Points</summary>
        private Autodesk.Revit.DB.XYZ sPipeXYZ = null;

        /// <summary>FamilySymbol fs</summary>
        private Autodesk.Revit.DB.FamilySymbol fs = null;

        /// <summary>存水弯类型(元素编号)</summary>
        private int trapsType = 1;      //1-P型 2-S型

        /// <summary>POST A定位到的Connector</summary>
        public Autodesk.Revit.DB.Connector Conn
        {
            get { return conn; }
            set { conn = value; }
        }

        /// <summary>POST B定位到的Points</summary>
        public Autodesk.Revit.DB.XYZ SPipeXYZ
        {
            // Stored as given; nothing checks that the point lies on a pipe or relates to Conn.
            get { return sPipeXYZ; }
            set { sPipeXYZ = value; }
        }

        /// <summary>FamilySymbol fs</summary>
        public Autodesk.Revit.DB.FamilySymbol Fs
        {
            get { return fs; }
            set { fs = value; }
        }

        /// <summary>存水弯类型(元素编号)</summary>
        public int TrapsType
        {
            // Defaults to 1; the setter stores any integer, not only the two type codes noted on
            // the field.
            get { return trapsType; }
            set { trapsType = value; }
        }
    }
}
