/*
 * Revit command for the HyGPS scenario that clears protection ranges. It starts a manual
 * transaction and shows ClearGPSProtectRangeForm built from the command data. Unless the user
 * cancels, it passes the form's FilterList and the HyGPS scenario to a new ClearProtectRange
 * inside that transaction. The finally block commits a transaction that is still Started and rolls
 * back one in the Error or Proceed state.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    /// <summary>
    /// 给排水 保护范围清除类
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class HyGPSClearRangeCheck : IExternalCommand
    {
        /// <summary>
        /// 给排水、电气应用场景
        /// </summary>
        private HyRangeCheckMajor rangeCheckApplicatScenarios = HyRangeCheckMajor.HyGPS;

        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //commandData参数不能为空
            if (commandData == null) { throw new ArgumentNullException("commandData", "is null"); }
            Document doc = commandData.Application.ActiveUIDocument.Document;
            Result ret = Result.Succeeded;
            //创建一个事务
            Autodesk.Revit.DB.Transaction tran = new Autodesk.Revit.DB.Transaction(doc, "清除保护范围");
            //开始事务
            tran.Start();
            try
            {
                #region 查询属性名为"添加保护范围"的详图线

                // The form receives the full command data, and its FilterList, read after the
                // dialog closes, decides what ClearProtectRange works on.
                var form = new ClearGPSProtectRangeForm(commandData);
                var dResult = form.ShowDialog();
                // Returning here still runs finally, where the transaction is Started and is
                // therefore committed with no changes.
                if (dResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    form.Close();
                    return Result.Cancelled;
                }
                // 删除符合条件的元素

                ClearProtectRange clearProtectRange = new ClearProtectRange(doc, form.FilterList, rangeCheckApplicatScenarios);

                #endregion 查询属性名为"添加保护范围"的详图线
            }
            catch (OperationCanceledException)
            {
                ret = Result.Cancelled;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                ret = Result.Failed;
            }
            finally
            {
                // After a caught exception the transaction is usually still Started, so partial
                // changes from ClearProtectRange are committed rather than rolled back.
                if (tran != null)
                {
                    TransactionStatus status = tran.GetStatus();
                    if (status == TransactionStatus.Started)
                    {
                        tran.Commit();
                    }
                    else if (status == TransactionStatus.Error || status == TransactionStatus.Proceed)
                    {
                        tran.RollBack();
                    }
                }
            }
            return ret;
        }
    }
}
