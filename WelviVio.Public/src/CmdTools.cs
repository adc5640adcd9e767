/*
 * Holds shared static state for the add-in's ribbon and commands, and locates a selection-set XML
 * file. DisableRibbon walks the tab names in ListTabName through the stored uiApp, so uiApp must
 * be assigned and the tab names added before it runs. hyGetSelList loads the file whose path
 * hyGetPath builds in the parent of the assembly folder.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Xml;
using System.IO;
using System.Reflection;


namespace WelviVio.Public
{
    public static class CmdTools
    {
        public static UIControlledApplication uiApp;

        public static int CommandWay = 0;

        public static List<string> ListTabName = new List<string>();

        public static List<string> listTabName = new List<string>();

        public static Dictionary<string, HYRibbonItemToolTipData> HYRibbonItems = new Dictionary<string, HYRibbonItemToolTipData>(); 

        #region ExternalCommandData

        public static bool IsLogin { get; set; }

        public static bool IsChange { get; set; }

        public static DockablePaneId DockablePaneId { get; set; }

        public static bool RibbonEnabled { get; set; }

        public static ExternalCommandData CommandData = null;

        /// <summary>
        /// 禁用功能区
        /// </summary>
        public static void DisableRibbon()
        {
            // Only the tab names in ListTabName are used here. The other list, listTabName,
            // differs only in case and is not read.
            foreach (var tabName in ListTabName)
            {
                foreach (RibbonPanel panel in uiApp.GetRibbonPanels(tabName))
                {
                    foreach (var item in panel.GetItems())
                    {
                        item.Enabled = false;
                    }
                }
            }
        }
        #endregion

        public static string hyGetPath() 
        {
            string fileFullName = Assembly.GetExecutingAssembly().Location;
            string strDirectory = Path.GetDirectoryName(fileFullName);
            // The second GetDirectoryName goes up one level. For example, C:\App\Bin\X.dll gives
            // C:\App, and the method returns C:\App\Data\SelSets.xml.
            strDirectory = Path.GetDirectoryName(strDirectory);
            return $@"{strDirectory}\Data\SelSets.xml";
        }

        public static XmlNodeList hyGetSelList()
        {

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(hyGetPath());
            // Returns the SelSet elements directly under a root element named SelSets. Load throws
            // if the file is missing or is not well-formed XML.
            return xmldoc.SelectNodes($@"SelSets/SelSet");

        }
    }
}
