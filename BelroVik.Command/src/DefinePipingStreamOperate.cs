/*
 * Marks rain and sewage pipes as upstream or downstream ends, or clears that mark, through the
 * shared parameters "上游管道" and "下游管道". It also records in schema data which end of the pipe was
 * picked. The four internal entry points set bUpstream and bCancel and then call Oprate. Oprate
 * loops: it picks one pipe and runs Define or UnDefine inside a transaction. Cancelling the pick
 * ends the loop, and any other exception also ends it silently. The stored keys "上游管道端点" and
 * "下游管道端点" are the ones DefinePipingPropertyOperate keeps when it overwrites properties.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using BelroVik.Utility;
using EvdeLio.PipeJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelroVik.Command
{
    class DefinePipingStreamOperate
    {
        Selection selection = null;
        Document document = null;
        List<Element> selectedElems = null;
        /// <summary>
        /// Only pipes of these two systems can be picked.
        /// </summary>
        private List<string> systemNames = new List<string>() { "雨水", "污水" };
        /// <summary>
        /// Shared mode flags that Oprate, Define and UnDefine all read. Every entry point sets both
        /// flags before calling Oprate.
        /// </summary>
        private bool bUpstream = false, bCancel = false;

        public DefinePipingStreamOperate(UIApplication uIApplication)
        {
            selection = uIApplication.ActiveUIDocument.Selection;
            document = uIApplication.ActiveUIDocument.Document;
            selectedElems = selection.GetElementIds().Select(id => document.GetElement(id)).ToList();
        }

        private void Oprate(string statusPrompt)
        {
            try
            {
                while (true)
                {

                    // The transaction is created before the pick but started only after it, so a
                    // cancelled pick leaves nothing open.
                    using (Transaction trans = new Transaction(document, "定义上下游管道"))
                    {
                        // 选择上游或下游管线，注意屏蔽起终点均属于雨水管点的雨水管的拾取
                        var elemRef = selection.PickObject(ObjectType.Element,
                            new SystemPipeElementFilter(document, systemNames), statusPrompt);
                        var element = document.GetElement(elemRef);
                        // This name is both the shared parameter and, with "端点" appended, the
                        // schema key for the picked end.
                        string paraName = bUpstream ? "上游管道" : "下游管道";

                        trans.Start();
                        if (bCancel)
                        {
                            UnDefine(element, paraName);
                        }
                        else
                        {
                            // GlobalPoint is the clicked location; Define compares it with the
                            // pipe's ends.
                            Define(element, paraName, elemRef.GlobalPoint);
                        }
                        trans.Commit();
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 定义为上下游管道
        /// </summary>
        /// <param name="element"></param>
        /// <param name="paraName"></param>
        private void Define(Element element, string paraName, XYZ pickPt)
        {
            // A pipe with no unused connector, or an element that is not an MEPCurve, triggers a
            // confirmation. Answering No returns before any change, and the empty transaction
            // still commits.
            if (!JustCanDefine(element))
            {
                string upDown = bUpstream ? "上" : "下";
                if (System.Windows.Forms.DialogResult.No == WelviVio.Controls.HYMessageBox.Show("当前选择的管道起点和终点都连接有其它管道，请检查是否为最" + upDown + "游管道!是否继续定义为最" + upDown + "游节点?", System.Windows.Forms.MessageBoxButtons.YesNo))
                {
                    return;
                    
                }
            }
            // 1.给管道添加共享参数(默认是没有的)
            Parameter param = element.GetParameter(paraName);
            // If the parameter is missing, the shared stream parameters are added to the document
            // and the parameter is looked up again.
            if (param == null)
            {
                ParameterOperate.SetStraeamShareParameters(document);
                param = element.GetParameter(paraName);
            }

            // 2.设置参数值
            param.Set("是");
            WelviVio.Controls.HYMessageBox.Show("操作完成，可以在属性面板查看");

            // 3.纠正管道节点(可能点选节点不准,需要纠正一下)
            if (new SystemPipeElementFilter(document, SystemElementFilter.pipeSystemNames).IsPipe(element))
            {
                int pointIdx = -1;
                XYZ pt1 = PipeBase.GetEndPoint(element, 0);
                XYZ pt2 = PipeBase.GetEndPoint(element, 1);
                double distFrom1 = pickPt.DistanceTo(pt1);
                double distFrom2 = pickPt.DistanceTo(pt2);
                // The threshold is one third of the distance between the ends. For a 9-unit pipe,
                // a pick 2 units from end 0 gives index 0, while a pick at the middle (4.5 from
                // both ends) gives -1, so nothing is stored. End 0 is tested first.
                double minDist = pt1.DistanceTo(pt2) / 3;
                if (distFrom1 < minDist) 
                    pointIdx = 0;
                else if (distFrom2 < minDist) 
                    pointIdx = 1;
                if (pointIdx != -1)
                {
                    var mgr = new CommonModelSchemaManager();
                    var properties = mgr.GetData(element);
                    // With no stored data, a new dictionary holds only the end key. Otherwise the
                    // key is merged into the existing data so other properties survive.
                    if (properties == null)
                    {
                        var pr = new Dictionary<string, string>();
                        pr[paraName + "端点"] = pointIdx.ToString();
                        mgr.StoreData(element, pr);
                    }
                    else
                    {
                        properties[paraName + "端点"] = pointIdx.ToString();
                        mgr.StoreData(element, properties);
                    }
                    
                }
            }
        }

        /// <summary>
        /// 取消定义上下游管道
        /// </summary>
        /// <param name="element"></param>
        /// <param name="paraName"></param>
        private void UnDefine(Element element, string paraName)
        {
            // 1.给管道添加共享参数(默认是没有的)
            Parameter param = element.GetParameter(paraName);
            if (param == null)
            {
                ParameterOperate.SetStraeamShareParameters(document);
                param = element.GetParameter(paraName);
            }

            // 2.设置参数值
            string value = param.AsString() ?? param.AsValueString();
            // Only a value exactly equal to "是" counts as defined. Anything else, including empty
            // or null, only shows a notice and changes nothing.
            if (!"是".Equals(value))
            {
                string upDown = bUpstream ? "上" : "下";
                WelviVio.Controls.HYMessageBox.Information("该管道没有定义为" + upDown + "游管道，请重选选择！");
            }
            else
            {
                // The mark is cleared by setting an empty string; the parameter stays on the pipe.
                param.Set("");
                WelviVio.Controls.HYMessageBox.Show("操作完成，可以在属性面板查看");

                // 3.清除端点设置
                if (new SystemPipeElementFilter(document, SystemElementFilter.pipeSystemNames).IsPipe(element))
                {
                    var mgr = new CommonModelSchemaManager();
                    var properties = mgr.GetData(element);
                    if (properties != null)
                    {
                        // Data is rewritten only when the end key is actually present.
                        if (properties.ContainsKey(paraName + "端点"))
                        {
                            properties.Remove(paraName + "端点");
                            mgr.StoreData(element, properties);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 判断元素是否符合定义条件，即管线未被连接
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private bool JustCanDefine(Element element)
        {
            // Returns true only for an MEPCurve that has at least one unused connector. Every
            // other element returns false.
            if (element is MEPCurve)
            {
                MEPCurve mepCurve = element as MEPCurve;
                var connectorMgr = mepCurve.GetConnectorManager();

                return connectorMgr.UnusedConnectors.Size > 0;
            }

            return false;
        }

        /// <summary>
        /// 定义为上游管线
        /// </summary>
        internal void DefineUpstreamPiping()
        {
            bUpstream = true;
            bCancel = false;
            Oprate("请选择要定义为上游的雨污管：");
        }

        /// <summary>
        /// 定义为下游管线
        /// </summary>
        internal void DefineDownstreamPiping()
        {
            bUpstream = false;
            bCancel = false;
            Oprate("请选择要定义为下游的雨污管：");
        }

        /// <summary>
        /// The cancel variants set bCancel, so Oprate calls UnDefine for each picked pipe.
        /// </summary>
        internal void CancelDefineDownstreamPiping()
        {
            bUpstream = false;
            bCancel = true;
            Oprate("请选择要取消定义的下游的雨污管：");
        }

        internal void CancelDefineUpstreamPiping()
        {
            bUpstream = true;
            bCancel = true;
            Oprate("请选择要取消定义的上游的雨污管：");
        }
    }

}
