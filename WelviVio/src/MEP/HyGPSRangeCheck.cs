/*
 * Revit command for the HyGPS scenario that adds protection range detail curves. After clearing
 * the selection and passing the BradaDor view check, it lets the user pick an add manner in
 * ProtectRangeAddMannerForm. A single CreateProtectRange then gathers elements and draws curves
 * for them, committing each batch in its own transaction. Manual picking repeats until an
 * exception leaves the loop, active-view mode runs once, and whole-model mode processes every
 * floor plan view whose classification parameters match the active view before switching back to
 * the original view.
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
    /// 给排水 保护范围创建类
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class HyGPSRangeCheck : IExternalCommand
    {
        /// <summary>
        /// 给排水、电气应用场景
        /// </summary>
        private HyRangeCheckMajor rangeCheckApplicatScenarios = HyRangeCheckMajor.HyGPS;
        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //commandData参数不能为空
            if (commandData == null) { throw new ArgumentNullException("commandData", "is null"); }
            //获取Application和Document
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Document doc = uiDoc.Document;
            Autodesk.Revit.DB.Transaction tran = null;
            Selection sel = uiDoc.Selection;
            // The selection is emptied before the view check and any picking.
            Assist.RevitVersionFuncs.ClearSelection(sel);
            var needsViewList = BradaDor.ListViewNeed(1);
            // A failed check against the ListViewNeed(1) list ends the command as Cancelled before
            // the dialog appears.
            var viewCheckOk = BradaDor.ViewCheck(uiApp.ActiveUIDocument, needsViewList);
            if (viewCheckOk == false)
            {
                return Result.Cancelled;
            }
            try
            {
                // 使用一个窗体供用户选择是由手动创建，还是按机电组件位置自动添加
                ProtectRangeAddMannerForm addManruerFrom = new ProtectRangeAddMannerForm();
                // On Cancel no transaction exists yet, so returning here leaves finally with
                // nothing to undo.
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
                // continueFind is cleared only by the automatic modes, so manual mode loops
                // through repeated rectangle picks until an exception exits; a Revit
                // OperationCanceledException then counts as Succeeded.
                while (continueFind == true)
                {
                    // Each pass gets a new transaction, and finally sees only the latest one.
                    tran = new Autodesk.Revit.DB.Transaction(doc, "创建保护范围");
                    switch (addManruerFrom.SelectAddManner)
                    {
                        case AddManner.ManualAdd:
                            {
                                tran.Start();
                                operateView = doc.ActiveView;
                                // The pick runs inside the started transaction, so cancelling it
                                // leaves that transaction Started for finally to roll back, while
                                // earlier committed picks remain.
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
                                tran.Commit();
                                continueFind = false;
                                break;
                            }
                        case AddManner.AllModelAutoAdd:
                            {
                                IList<Autodesk.Revit.DB.View> allViews = createProtectRange.GetFloorPlanViews(doc);
                                Autodesk.Revit.DB.View activeView = doc.ActiveView;
                                foreach (var feasibleView in allViews)
                                {
                                    operateView = feasibleView;
                                    // Only views whose two classification parameters are non-empty
                                    // and equal to the active view's are processed.
                                    if (ViewOfSameParentView(activeView, operateView) == false)
                                        continue;
                                    // The view is made active while no transaction is open; the
                                    // one Transaction object is then started and committed again
                                    // for each matching view.
                                    uiApp.ActiveUIDocument.ActiveView = operateView;
                                    tran.Start();
                                    IList<Element> filterList_OneView = createProtectRange.GetElementByView(doc, operateView, rangeCheckApplicatScenarios);
                                    createProtectRange.CreatDetailCurve(doc, operateView, filterList_OneView, rangeCheckApplicatScenarios);
                                    tran.Commit();
                                }
                                // Puts the originally active view back; an exception inside the
                                // loop skips this, leaving the last processed view active.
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
                // Only a transaction interrupted while Started is rolled back here; earlier
                // commits are kept.
                if (tran != null && tran.GetStatus() == TransactionStatus.Started)
                {
                    tran.RollBack();
                }
            }
        }

        /// <summary>
        /// True only when 视图分类-父 and 视图分类-子 exist and are non-empty on both views and match
        /// pairwise; for example A with B against A with B is true, while A with B against B with B
        /// is false.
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
