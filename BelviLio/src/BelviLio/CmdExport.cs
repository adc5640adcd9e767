/*
 * Checks that the active Revit view is ready for export and then opens the export dialog.
 * NjProjEntry runs its checks in a fixed order: the view must be a 3D view, its detail level must
 * be Fine, and its visual style must be Realistic or Realistic with edges. After that,
 * ExportSetting.Init must succeed. At the first failed check it shows a message and returns false.
 * Only when every check passes does it show MainDialog. Execute and the availability check are
 * thin wrappers around this.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using EvdeLio;

namespace BelviLio
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so any code that
    /// edits the model must start its own.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdExport : IExternalCommand,IExternalCommandAvailability
    {
        /// <summary>
        /// Returns false without opening the dialog when any check fails, and true after the modal
        /// dialog closes.
        /// </summary>
        public static bool NjProjEntry(UIApplication app)
        {
            //1、当前doc是否为3D视图
            View3D view = app.ActiveUIDocument.Document.ActiveView as View3D;

            if (view == null) // 如果类型不是 View3D
            {
                //弹出警示窗口
                MessageBox.Show("请先激活3D视图。\n\n例如：项目浏览器/视图/三维视图/{3D} (或.../{三维})");
                return false;
            }

            //2、详细等级是否是精细
            int detailLevel = view.get_Parameter(BuiltInParameter.VIEW_DETAIL_LEVEL).AsInteger();
            // The parameter holds the enum value as an integer, so it is compared with the
            // ViewDetailLevel value cast to int.
            if (detailLevel != (int)ViewDetailLevel.Fine)
            {
                MessageBox.Show("请先将视图的详细程度设为精细！");
                return false;
            }

            //3、视觉样式是否为真实
            int colorVal = view.get_Parameter(BuiltInParameter.MODEL_GRAPHICS_STYLE).AsInteger();
            if (colorVal != (int)DisplayStyle.RealisticWithEdges && colorVal != (int)DisplayStyle.Realistic)
            {
                MessageBox.Show("请先将视图的视觉样式设为真实！");
                return false;
            }

            // Runs only after the view checks, so the settings are loaded only for a view that can
            // be exported.
            if (false == ExportSetting.Init(ref app))
            {
                MessageBox.Show("请先设置报建、项目信息和坐标信息！");
                return false;
            }

            //4、最后建立窗口
            BelviLio.view.MainDialog mySample = new BelviLio.view.MainDialog(app.ActiveUIDocument.ActiveView as View3D);
            // Passes 1 when the project category read by Init is "道路交通" and 0 for any other
            // category.
            mySample.SetShowState(ExportSetting.baojiandalei=="道路交通"?1:0);
            mySample.ShowDialog();
            return true;
        }

        public Result Execute(ExternalCommandData commandData,
                                ref string message,
                                ElementSet elements)
        {
            // Maps the entry result to Revit's command result, with no message text.
            return NjProjEntry(commandData.Application) ? Result.Succeeded : Result.Failed;
        }


        /// <summary>
        /// 判断按钮在当前运行状态下是否可选
        /// </summary>
        /// <param name="applicationData"></param>
        /// <param name="selectedCategories"></param>
        /// <returns></returns>
        bool IExternalCommandAvailability.IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // The command is enabled in every state, so the view checks happen only when the
            // command runs.
            return true;
        }

        //点击选择文件目录
        private string SelectFilePath(String sFilePath)
        {

            // Returns the chosen folder, or null when the dialog is not confirmed with OK.
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "选择导出目录。建议新建一个目录";
            // An empty or null start path leaves the dialog at its default folder.
            if (!string.IsNullOrEmpty(sFilePath))
            {
                dialog.SelectedPath = sFilePath;
            }
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.SelectedPath;
            }
            else
                return null;
        }

    }
}
