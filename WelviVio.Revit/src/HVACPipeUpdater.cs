/*
 * Applies calculated pipe sizes to HVAC piping. Update handles the records in one transaction as
 * the base class does, but it dispatches three categories. Pipes get a new diameter, pipe
 * accessories have each piping connector resized, and pipe fittings are resized connector by
 * connector according to their part type. A fitting record carries records for the neighbours on
 * its ports, and each fitting connector takes the size of the neighbour it is joined to.
 * UpdateConnector is the shared step: it sets a connector radius and, when the record names a
 * pipe, points that pipe type's routing at the fitting's symbol.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace WelviVio.Revit
{
    public class HVACPipeUpdater : ElementsUpdater
    {
        public HVACPipeUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
            : base(doc, listNodes)
        {

        }

        /// <summary>
        /// Unlike the base version, a pipe record without a positive PipeDN makes the result false.
        /// After a pipe's diameter is set, BradaDor.UpdateFitByPipe is called with that pipe inside
        /// the same transaction.
        /// </summary>
        protected override bool Update(string docTitle)
        {
            bool ret = true;

            Transaction transUpdateEle = new Transaction(document, "更新数据");
            transUpdateEle.Start();
            try
            {
                foreach (HYUpdateElementInfo info in this.nodesToUpdate)
                {
                    if (info.DocumentTitle == docTitle)
                    {
                        Element ele = this.document.GetElement(new ElementId(info.ElementID));
                        if (ele != null)
                        {
                            if (CheckCategory(ele, BuiltInCategory.OST_PipeCurves)) //管线和管道属于同一类
                            {
                                ret &= UpdateDuctPipe(ele, info);
                                BradaDor.UpdateFitByPipe(ele);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_PipeAccessory))
                            {
                                ret &= UpdateDuctAccessory(ele, info);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_PipeFitting))
                            {
                                ret &= UpdateDuctFitting(ele, info);
                            }
                        }
                    }
                    else
                    {
                        FailedString = "图元所属文档与当前文档不匹配";
                        ret = false;
                        break;
                    }
                }
                this.document.Regenerate();
                ret &= transUpdateEle.Commit() == TransactionStatus.Committed;
            }
            catch (Exception ex)
            {
                FailedString = ex.ToString();
                ret = false;
            }
            finally
            {
                TransactionStatus status = transUpdateEle.GetStatus();
                if (transUpdateEle != null && transUpdateEle.HasStarted() && transUpdateEle.GetStatus() != TransactionStatus.Committed)
                {
                    transUpdateEle.RollBack();
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// PipeDN is in millimetres, and dividing by 1000 gives metres for SetDistance, so DN 80
        /// becomes 0.08 m. The cast keeps the division in floating point. The method returns false
        /// without writing when PipeDN is zero or negative.
        /// </summary>
        protected bool UpdateDuctPipe(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool ret = false;
            if (eleInfo.PipeDN > 0)
            {
                SetDistance(ele, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, ((double)eleInfo.PipeDN / 1000));
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// eleInfo is the record of the element on the other side of this connector, or of the
        /// connector's own element for accessories. When that id resolves to a Pipe and the
        /// connector belongs to a family instance, the pipe type's routing entry at index 2 is
        /// replaced with this instance's symbol. A null connector or record, or any exception,
        /// gives false.
        /// </summary>
        protected bool UpdateConnector(Connector conn, HYUpdateElementInfo eleInfo)
        {
            bool ret = false;
            if (conn != null && eleInfo != null)
            {
                try
                {
                    FamilyInstance fi = conn.Owner as FamilyInstance;
                    ElementId id = new ElementId(eleInfo.ElementID);
                    Element e = document.GetElementById(id);

                    if (fi != null && e != null && e is Autodesk.Revit.DB.Plumbing.Pipe) //找到对应的那个系统
                    {
                        Autodesk.Revit.DB.Plumbing.Pipe eInfo = e as Autodesk.Revit.DB.Plumbing.Pipe;
                        var PipeType = eInfo.PipeType;
                        UnifiedModified.ClearSegmentFitting(PipeType, 2);
                        UnifiedModified.SetSegmentFitting(PipeType, 2, fi.Symbol.Id, "鸿业三通");
                    }

                    // The radius is half the diameter, in metres before conversion: DN 50 gives 50
                    // / 2000 = 0.025 m.
                    conn.Radius = DistanceToStd(eleInfo.PipeDN / 2000d);
                    ret = true;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }

            return ret;
        }

        /// <summary>
        /// Each piping-domain connector is resized from the accessory's own record. That record's
        /// id is the accessory, a family instance and not a Pipe, so UpdateConnector only sets the
        /// radius. An element that is not a family instance leaves the result true and unchanged.
        /// </summary>
        protected bool UpdateDuctAccessory(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool ret = true;
            FamilyInstance fi = ele as FamilyInstance;
            if (fi != null)
            {
                List<Connector> connectors = GetElementConnectors(fi);
                foreach (Connector conn in connectors)
                {
                    if (conn.Domain == Domain.DomainPiping)
                    {
                        ret &= UpdateConnector(conn, eleInfo);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Needs a record of type HYUpdateAttachedEleInfo, which carries the neighbour records. A
        /// plain record, a fitting that is not a MechanicalFitting, or a part type other than
        /// transition, elbow, tee or cross gives false.
        /// </summary>
        protected bool UpdateDuctFitting(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool ret = false;
            FamilyInstance fi = ele as FamilyInstance;
            MechanicalFitting mechFitting = fi.MEPModel as MechanicalFitting;
            HYUpdateAttachedEleInfo attachedEleInfo = eleInfo as HYUpdateAttachedEleInfo;
            if (fi != null && mechFitting != null && attachedEleInfo != null)
            {
                switch (mechFitting.PartType)
                {
                    case PartType.Transition:
                        ret = UpdateTrans(fi, attachedEleInfo);
                        break;
                    case PartType.Elbow:
                        ret = UpdateElbow(fi, attachedEleInfo);
                        break;
                    case PartType.Tee:
                        ret = UpdateTee(fi, attachedEleInfo);
                        break;
                    case PartType.Cross:
                        ret = UpdateCross(fi, attachedEleInfo);
                        break;
                }
            }
            return ret;
        }

        #region 管件处理
        /// <summary>
        /// For each connector, finds the joined neighbour and compares its element id with the in
        /// and out records, and a match resizes the connector to that neighbour's DN. Connectors
        /// with no neighbour or no matching record keep their size and do not affect the result, so
        /// a fitting where nothing matches still returns true.
        /// </summary>
        protected bool UpdateTrans(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool ret = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connectors = GetElementConnectors(fi);
                foreach (Connector conn in connectors)
                {
                    Connector connRef = GetConnectConnector(conn);
                    if (connRef != null)
                    {
                        if (attachedEleInfo.InElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                            }
                        }
                        if (attachedEleInfo.OutElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Every connector takes the out record's size without checking which neighbour it joins,
        /// so the elbow ends up with one size. A null out record makes UpdateConnector, and
        /// therefore this method, return false.
        /// </summary>
        protected bool UpdateElbow(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool ret = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connectors = GetElementConnectors(fi);
                foreach (Connector conn in connectors)
                {
                    ret &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses the same matching as UpdateTrans with a third record, the side record, for the
        /// branch. A connector is resized once for each record whose id equals its neighbour's.
        /// </summary>
        protected bool UpdateTee(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool ret = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connectors = GetElementConnectors(fi);
                foreach (Connector conn in connectors)
                {
                    Connector connRef = GetConnectConnector(conn);
                    if (connRef != null)
                    {
                        if (attachedEleInfo.InElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                            }
                        }
                        if (attachedEleInfo.OutElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                            }
                        }
                        if (attachedEleInfo.SideElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.SideElementInfo);
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Extends the tee matching with a second side record for the fourth port.
        /// </summary>
        protected bool UpdateCross(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool ret = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> connectors = GetElementConnectors(fi);
                foreach (Connector conn in connectors)
                {
                    Connector connRef = GetConnectConnector(conn);
                    if (connRef != null)
                    {
                        if (attachedEleInfo.InElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.InElementInfo);
                            }
                        }
                        if (attachedEleInfo.OutElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.OutElementInfo);
                            }
                        }
                        if (attachedEleInfo.SideElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.SideElementInfo);
                            }
                        }
                        if (attachedEleInfo.Side2ElementInfo != null)
                        {
                            if (connRef.Owner.Id.IntegerValue == attachedEleInfo.Side2ElementInfo.ElementID)
                            {
                                ret &= UpdateConnector(conn, attachedEleInfo.Side2ElementInfo);
                            }
                        }
                    }
                }
            }
            return ret;
        }
        #endregion
    }
}
