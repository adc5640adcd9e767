/*
 * Revit command for the electrical (HyDQ) scenario that draws protection range detail curves. It
 * clears the selection, rejects unsuitable active views through BradaDor, then asks the user
 * through ProtectRangeAddMannerForm how to add ranges. One CreateProtectRange instance serves
 * every mode: it first collects elements, by rectangle pick or by view, and then CreatDetailCurve
 * draws curves for them in the given view, each batch in its own committed transaction. Manual
 * mode repeats until an exception ends the loop, and active-view mode runs once. Whole-model mode
 * walks the floor plan views that share the active view's classification parameters and restores
 * the original view at the end.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    /// <summary>
    /// 电气保护范围创建类
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class HyDQRangeCheck : Autodesk.Revit.UI.IExternalCommand
    {
        /// <summary>
        /// 给排水、电气应用场景
        /// </summary>
        private HyRangeCheckMajor rangeCheckApplicatScenarios = HyRangeCheckMajor.HyDQ;
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //commandData参数不能为空
            if (commandData == null) { throw new ArgumentNullException("commandData", "is null"); }
            //获取Application和Document
            Autodesk.Revit.UI.UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Document doc = uiDoc.Document;
            Autodesk.Revit.DB.Transaction tran = null;
            Selection sel = uiDoc.Selection;
            Assist.RevitVersionFuncs.ClearSelection(sel);
            // If the active view fails BradaDor.ViewCheck against the list from ListViewNeed(1),
            // the command returns Cancelled before any dialog is shown or any transaction is
            // created.
            var needsViewList = BradaDor.ListViewNeed(1);
            var viewCheckOk = BradaDor.ViewCheck(uiApp.ActiveUIDocument, needsViewList);
            if (viewCheckOk == false)
            {
                return Result.Cancelled;
            }
            try
            {
                // 使用一个窗体供用户选择是由手动创建，还是按机电组件位置自动添加
                ProtectRangeAddMannerForm addManruerFrom = new ProtectRangeAddMannerForm();
                // Cancel returns early while tran is still null, so the finally block has nothing
                // to roll back.
                DialogResult dResult = addManruerFrom.ShowDialog();
                if (dResult == DialogResult.Cancel)
                {
                    addManruerFrom.Close();
                    return Result.Cancelled;
                }
                CreateProtectRange createProtectRange = new CreateProtectRange();
                // 用于存储符合逻辑规则的房间与设备
                IList<Element> filterList = new List<Element>();
                // 当前操作的视图
                Autodesk.Revit.DB.View operateView;
                bool continueFind = true;
                // Only the two automatic modes clear continueFind; in manual mode the loop keeps
                // offering rectangle picks until an exception leaves it, and Revit's
                // OperationCanceledException, such as a cancelled pick, is turned into Succeeded
                // below.
                while (continueFind == true)
                {
                    // A fresh transaction on each pass means the finally block only ever sees the
                    // most recent one; earlier passes are already committed.
                    tran = new Autodesk.Revit.DB.Transaction(doc, "创建保护范围");
                    switch (addManruerFrom.SelectAddManner)
                    {
                        case AddManner.ManualAdd:
                            {
                                tran.Start();
                                operateView = doc.ActiveView;
                                // The pick happens after tran.Start, so if it is cancelled this
                                // pass's transaction is left Started and is rolled back in
                                // finally, while earlier picks stay committed.
                                filterList = createProtectRange.GeteElementByRectangle(doc, rangeCheckApplicatScenarios);
                                createProtectRange.CreatDetailCurve(doc, operateView, filterList, rangeCheckApplicatScenarios);
                                tran.Commit();
                                break;
                            }
                        case AddManner.ActiveViewAutoAdd:
                            {
                                tran.Start();
                                operateView = doc.ActiveView;
                                filterList = createProtectRange.GetElementByView(doc, operateView, rangeCheckApplicatScenarios);
                                createProtectRange.CreatDetailCurve(doc, operateView, filterList, rangeCheckApplicatScenarios);
                                continueFind = false;
                                tran.Commit();
                                break;
                            }
                        case AddManner.AllModelAutoAdd:
                            {
                                IList<Autodesk.Revit.DB.View> allViews = createProtectRange.GetFloorPlanViews(doc);
                                Autodesk.Revit.DB.View activeView = doc.ActiveView;
                                foreach (var feasibleView in allViews)
                                {
                                    operateView = feasibleView;
                                    // Views lacking either classification parameter, or whose
                                    // values differ from the active view's, are skipped; see
                                    // ViewOfSameParentView.
                                    if (ViewOfSameParentView(activeView, operateView) == false)
                                        continue;
                                    // The active view is switched before tran.Start, so no
                                    // transaction is open while the view changes; the same
                                    // Transaction object is then started and committed once per
                                    // matching view.
                                    uiApp.ActiveUIDocument.ActiveView = operateView;
                                    tran.Start();
                                    IList<Element> filterList_OneView = createProtectRange.GetElementByView(doc, operateView, rangeCheckApplicatScenarios);
                                    createProtectRange.CreatDetailCurve(doc, operateView, filterList_OneView, rangeCheckApplicatScenarios);
                                    tran.Commit();
                                }
                                // Restores the view that was active when the mode started; if an
                                // exception is thrown inside the loop this line is skipped and the
                                // last processed view stays active.
                                uiApp.ActiveUIDocument.ActiveView = activeView;
                                continueFind = false;
                                break;
                            }
                        default:
                            break;
                    }
                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // Rolls back only a transaction left Started by an exception; passes that were
                // already committed remain in the model.
                if (tran != null && tran.GetStatus() == TransactionStatus.Started)
                {
                    tran.RollBack();
                }
            }
        }

        /// <summary>
        /// Returns true only when both views have non-empty values for both 视图分类-父 and 视图分类-子 and
        /// each pair matches; for example parent A with child B against A with B gives true, while
        /// A with C, or a view missing either parameter, gives false.
        /// </summary>
        private bool ViewOfSameParentView(Autodesk.Revit.DB.View view1, Autodesk.Revit.DB.View view2)
        {
            if (view1.GetParameter("视图分类-父") != null && view1.GetParameter("视图分类-子") != null && view2.GetParameter("视图分类-父") != null && view2.GetParameter("视图分类-子") != null)
            {
                if (view1.GetParameter("视图分类-父").AsString() != "" && view1.GetParameter("视图分类-子").AsString() != "" && view2.GetParameter("视图分类-父").AsString() != "" && view2.GetParameter("视图分类-子").AsString() != "")
                {
                    if (view1.GetParameter("视图分类-父").AsString() == view2.GetParameter("视图分类-父").AsString() && view1.GetParameter("视图分类-子").AsString() == view2.GetParameter("视图分类-子").AsString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
