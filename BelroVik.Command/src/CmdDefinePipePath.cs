/*
 * Four Revit commands, each a thin wrapper that builds a DefinePipingStreamOperate from the
 * running UIApplication and calls one of its methods: define upstream piping, cancel it, define
 * downstream piping, or cancel that. Picking, storage and transactions happen inside that class,
 * not here. Each command shows any exception's message in an error box and returns Failed;
 * otherwise it returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BelroVik.Utility;
using System;
using System.Windows.Forms;
using WelviVio.Controls;

namespace BelroVik.Command
{
    /// <summary>
    /// 定义上游管线
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class DefineUpstreamPipingCmd : IExternalCommand
    {
        /// <summary>
        /// Builds the operate object from the running UIApplication and runs its upstream
        /// definition.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                // A new operate object is built on each run of the command.
                DefinePipingStreamOperate operate = new DefinePipingStreamOperate(cmdData.Application);
                operate.DefineUpstreamPiping();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // This catch takes every exception type, so a Revit OperationCanceledException
                // that escapes the operation also produces an error box and Failed.
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 取消定义上游管线
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CancelDefineUpstreamPipingCmd : IExternalCommand
    {
        /// <summary>
        /// Has the same shape as DefineUpstreamPipingCmd; only the called method differs.
        /// </summary>
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingStreamOperate operate = new DefinePipingStreamOperate(cmdData.Application);
                // Undoes the upstream definition through the operate class.
                operate.CancelDefineUpstreamPiping();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 定义下游管线
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class DefineDownstreamPipingCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingStreamOperate operate = new DefinePipingStreamOperate(cmdData.Application);
                // Defines downstream piping; errors are handled as in the other three commands.
                operate.DefineDownstreamPiping();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 取消定义下游管线
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CancelDefineDownstreamPipingCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                DefinePipingStreamOperate operate = new DefinePipingStreamOperate(cmdData.Application);
                // Undoes the downstream definition through the operate class.
                operate.CancelDefineDownstreamPiping();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                HYMessageBox.Error(ex.Message);
                return Result.Failed;
            }
        }
    }
}
