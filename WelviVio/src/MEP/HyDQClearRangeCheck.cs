/*
 * Revit command for the electrical (HyDQ) scenario that clears protection ranges. It opens a
 * manual transaction before anything else and builds a one-item filter list matching the fire
 * alarm device category. That list, with the HyDQ scenario value, goes to a new ClearProtectRange,
 * which is the only work done inside the transaction. Exceptions set the result instead of
 * escaping, and the finally block decides whether the transaction is committed or rolled back.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace WelviVio.MEP
{
    /// <summary>
    /// 电气保护范围清除类
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class HyDQClearRangeCheck : IExternalCommand
    {
        /// <summary>
        /// 给排水、电气应用场景
        /// </summary>
        private HyRangeCheckMajor rangeCheckApplicatScenarios = HyRangeCheckMajor.HyDQ;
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

                // 设置筛选条件
                var filter_1 = new ElementCategoryFilter(BuiltInCategory.OST_FireAlarmDevices);
                List<ElementFilter> filterList = new List<ElementFilter>(){filter_1};

                // Every model change this command makes happens during this constructor call,
                // inside the transaction started above.
                ClearProtectRange clearProtectRange = new ClearProtectRange(doc, filterList, rangeCheckApplicatScenarios);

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
                // The catch blocks do not roll back, so after a caught exception the status is
                // usually still Started and whatever ClearProtectRange already changed is
                // committed here; only an Error or Proceed status leads to a rollback.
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
