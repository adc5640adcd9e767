/*
 * Links check-item UI to check classes inside a Revit add-in. DoCheck creates a check object by
 * class name through reflection, gives it the UIApplication, the type id and the sub-item ids, and
 * runs it on a document. The button helpers swap Click handlers, choosing the settings handler
 * from the check-type id. The detail handler opens a result filter window built from the public
 * fields, so the caller must set those first. Static helpers parse a dash-separated system name,
 * open a Revit file detached, and activate a plan view by level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Belrovik.UI.Check;
using Document = Autodesk.Revit.DB.Document;
using Form = System.Windows.Forms.Form;
using View = Autodesk.Revit.DB.View;


namespace Belrovik.UI.Utils
{
    public class UICheckItemCtrl
    {
        /// <summary>
        /// The ids here, the parent form, the double-click flag, the document paths and the
        /// UIApplication are all passed to the result window when Detail_Click fires.
        /// </summary>
        public ushort m_nTypeId;
        public ushort m_nItemId;
        public Form m_parentForm = null;
        public bool m_bDblClick = false;
        public  string m_ChkTypeItemid = "";
        public List<string> m_arDocFullPath = new List<string>();
        public UIApplication m_uiApp = null;
        public delegate bool DoCheckDelegate(Document doc);
        public UICheckItemCtrl()
        {

        }


        public void DoCheck(string strDllName, string strClassName, Document rvtDoc, Form form, ushort nTypeId, List<ushort> arItemId)
        {

            // Assembly.CreateInstance looks only in this executing assembly and needs the full
            // type name including its namespace. It yields null for an unknown type, and the "as"
            // cast yields null for a type that does not derive from CCheckBase; in either case the
            // method returns without running a check.
            System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();

            object ob = ass.CreateInstance(strClassName);


            CCheckBase obcheckbase = ob as CCheckBase;
            if (obcheckbase == null)
            {
                return;
            }

            obcheckbase.UIApp = m_uiApp;
            obcheckbase.CheckItemID = nTypeId;
            obcheckbase.SubCheckItemIDs = arItemId;

            DoCheckDelegate dodel = new DoCheckDelegate(obcheckbase.DoCheck);
            
            obcheckbase.Wnd = form;
            obcheckbase.DoCheck(rvtDoc);
         
        }
        /// <summary>
        /// Removes the old handler first so that one click does not fire both; a null old handler
        /// is skipped.
        /// </summary>
        public void AddSetingButtonEvent(Button btn, EventHandler oldhandle, EventHandler newhandle)
        {
            if (oldhandle != null)
            {
                SubSetingButtonEvent(btn, oldhandle);
            }

            btn.Click += newhandle;
        }
        public void SubSetingButtonEvent(Button btn, EventHandler handle)
        {
            btn.Click -= handle;
        }
        /// <summary>
        /// Returns null for the structure-semantic id and for any id not listed here. Adding a null
        /// handler to an event does nothing, so such a button simply gets no settings action.
        /// </summary>
        public EventHandler GetSettingEventhandle(ushort nTypeId)
        {
            EventHandler handle = null;
            switch (nTypeId)
            {
                case (ushort)CONSTANTS.CommonRevitCheckTypeIndex.CommonCheckStructureSemanticId:

                    break;
                case (ushort)CONSTANTS.CommonRevitCheckTypeIndex.CommonCheckCodeStandardId:
                    handle = new EventHandler(ChangeCheck_Click);
                    break;
                case (ushort)CONSTANTS.CommonRevitCheckTypeIndex.CommonCheckCrossProfessionId:
                    handle = new EventHandler(CrossSub_Click);
                    break;

                case (ushort)CONSTANTS.CommonRevitCheckTypeIndex.CommonCheckDataStandardId:
                    handle = new EventHandler(ModelBase_Click);
                    break;
                default:
                    break;
            }

            return handle;


        }

        /// <summary>
        /// A new delegate is made on each call, but it can still be removed with
        /// SubSetingButtonEvent, because delegate equality compares target and method.
        /// </summary>
        public EventHandler GetDetailEventhandle()
        {
            EventHandler handle = null;
            handle = new EventHandler(Detail_Click);
            return handle;
        }

        void ChangeCheck_Click(object sender, EventArgs e)
        {

        }
        void CrossSub_Click(object sender, EventArgs e)
        {

        }
        void ModelBase_Click(object sender, EventArgs e)
        {

        }

        void Detail_Click(object sender, EventArgs e)
        {
            // m_parentForm must be set before the click. The parent is hidden first, then the
            // result window is shown modeless, owned by the Revit main window, and given the
            // parent form.
            m_parentForm.Hide();
            FormModelCheckResultFilter formdetail = new FormModelCheckResultFilter(m_nTypeId, m_nItemId, m_uiApp, m_arDocFullPath, m_parentForm, m_bDblClick);

            formdetail.Show(WelviVio.LIB.HYWindowHandle.Owner(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle));

        }


        
        /// <summary>
        /// With "A-B" the result is "A", and with "X-A-B" it is "A". Null, empty, no dash, or four
        /// or more parts give an empty string.
        /// </summary>
        public static string GetSystemType(string str)
        {
            string systeType = "";
            if (str == null || str == "")
            {
                return systeType;
            }

            string[] arNames = str.Split('-');
            if (arNames.Length == 2)
            {
                systeType = arNames[0];
            }
            else if (arNames.Length == 3)
            {
                systeType = arNames[1];
            }
            else
            {
                systeType = "";
            }
            return systeType;
        }

        /// <summary>
        /// Returns null both when the file is missing and when opening throws, so callers cannot
        /// tell the two cases apart.
        /// </summary>
        public static Document OpenAndActivateDocument(UIApplication uiApp, string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                FilePath fpath = GetFileModelPath(path);
                OpenOptions opt = GetOpenFileOptions(fpath);

                var doc = uiApp.OpenAndActivateDocument(fpath, opt, false);
                return doc.Document;
            }
            catch (Exception)
            {
                return null;
            }

        }

        public static FilePath GetFileModelPath(string strFullPath)
        {
            FilePath fpath = new FilePath(strFullPath);
            return fpath;
        }

        public static OpenOptions GetOpenFileOptions(ModelPath mpath)
        {
            OpenOptions opt = new OpenOptions();

            opt.DetachFromCentralOption = DetachFromCentralOption.ClearTransmittedSaveAsNewCentral;
            return opt;

        }


        /// <summary>
        /// Levels are matched by substring in collector order, so a level name of "F1" also matches
        /// "F10" if that one comes first. The first non-template plan on the matched level becomes
        /// the active view; the method returns null when no level or plan matches.
        /// </summary>
        public static View ActiveViewPlan(Document doc, UIApplication uiApp)
        {
            string strFileName = System.IO.Path.GetFileNameWithoutExtension(doc.PathName);
            string strLevel = GetLevelName(strFileName);
            if (!string.IsNullOrEmpty(strLevel))
            {
                var collector = new FilteredElementCollector(doc);
                var levels = collector.OfClass(typeof(Level)).Cast<Level>();
                var level = levels.Where(l => l.Name.Contains(strLevel)).FirstOrDefault();

                if (level == null)
                {
                    return null;
                }


                var collector2 = new FilteredElementCollector(doc);
                var viewPlans = collector2.OfClass(typeof(ViewPlan)).Cast<ViewPlan>();

                foreach (View vp in viewPlans)
                {
                    if (vp.IsTemplate)
                    {
                        continue;
                    }
                    if (vp.GenLevel == null)
                    {
                        continue;
                    }

                    if (vp.GenLevel.Id.IntegerValue != level.Id.IntegerValue)
                    {
                        continue;
                    }

                    uiApp.ActiveUIDocument.ActiveView = vp;
                    return vp;
                }
            }


            return null;

        }

        public static string GetLevelName(string strFileName)
        {
            string strLevelName = string.Empty;

            return strLevelName;
        }

    }
}
