/*
 * Plain record for one check result, stored and read back by ReportDataManager.
 */
using System.IO;
using Autodesk.Revit.DB;

namespace Belrovik.UI.Utils
{
    // @Summary:分类检查成果报告数据结构
    public class ReportData
    {
        public ushort m_nCheckItemID;
        public ushort m_nSubCheckItemID;
        public string m_strDescription;   //文本信息描述成果
        public string m_strElemResidentFilePathName;
        public ElementId m_idElem;
        public string m_EleName; // revit元素的族名，类名和墙名等

        /// <summary>
        /// The source document's file name without folder or extension, upper-cased: a path ending
        /// in Tower.rvt gives TOWER. ReportDataManager stores it as the Rvt attribute.
        /// </summary>
        public string RvtName
        {
            get
            {
                string strResidentFilPath = Path.GetFileNameWithoutExtension(m_strElemResidentFilePathName);
                return strResidentFilPath.ToUpper();
            }
        }
    }
}
