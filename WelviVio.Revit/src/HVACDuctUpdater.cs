/*
 * Pushes new sizes onto ducts, duct accessories and duct fittings in the open Revit document for
 * each entry in nodesToUpdate. Update sorts each element by category and hands it to a resizer.
 * Straight ducts get their diameter or width and height parameters set. Accessories and fittings
 * get their connectors resized, and fittings do this by matching each connector to the
 * neighbouring element it joins. All size edits share one transaction, and after it commits the
 * same transaction object is started again to move the resized straight ducts. Each resizer's
 * success flag is folded in with &=, so one failure makes the call report false while the
 * remaining elements are still processed.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.Revit
{
    public class HVACDuctUpdater : ElementsUpdater
    {
        public HVACDuctUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
            : base(doc, listNodes)
        {
        }
        /// <summary>
        /// Returns true only when every listed element was handled, both commits succeeded and
        /// nothing threw. A node whose DocumentTitle differs from docTitle stops the loop and makes
        /// the result false, but sizes set before that node are still regenerated and committed.
        /// Elements that cannot be found, or that belong to another category, are skipped without
        /// changing the result.
        /// </summary>
        protected override bool Update(string docTitle)
        {
            bool isOK = true;
            // Collects only the straight ducts, so they can be moved after the size transaction
            // has committed.
            var listDucts = new List<Element>();

            var transaction = new Transaction(document, "更新数据");
            transaction.Start();
            try
            {
                foreach (HYUpdateElementInfo heInfo in nodesToUpdate)
                {
                    //判断图元所属文档
                    if (heInfo.DocumentTitle == docTitle)
                    {
                        //通过ID获得图元
                        Element ele = document.GetElement(new ElementId(heInfo.ElementID));
                        if (ele != null)
                        {
                            //图元分类
                            if (CheckCategory(ele, BuiltInCategory.OST_DuctCurves))
                            {
                                listDucts.Add(ele);

                                isOK &= UpdateDuct(ele, heInfo);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_DuctAccessory))
                            {
                                isOK &= UpdateDuctAccessory(ele, heInfo);
                            }
                            else if (CheckCategory(ele, BuiltInCategory.OST_DuctFitting))
                            {
                                isOK &= UpdateDuctFitting(ele, heInfo);
                            }
                        }
                    }
                    else
                    {
                        FailedString = "图元所属文档与当前文档不匹配";
                        isOK = false;
                        break;
                    }
                }

                // Regenerates so the new sizes take effect in the model before the commit and
                // before the move phase.
                document.Regenerate();

                // This first commit makes the size changes permanent on its own, so a later
                // failure while moving ducts rolls back only the second phase.
                isOK &= (transaction.Commit() == TransactionStatus.Committed);

                // The same Transaction object is started a second time for the move phase, so the
                // finally block below sees the state of this second phase.
                transaction.Start();

                //移动管道
                var rotateFamilyInstanceClass = new HYRotateFamilyInstance();

                foreach (var ele in listDucts)
                {
                    // The as cast skips any collected element that is not a Duct object.
                    var duct = ele as Duct;
                    if (duct == null)
                        continue;

                    rotateFamilyInstanceClass.MovePiping(duct);
                }

                // The result of this second commit is not folded into isOK; the finally block
                // still forces false if the transaction is left uncommitted.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // Exception.ToString keeps the full text with the stack trace in FailedString.
                FailedString = ex.ToString();
                isOK = false;
            }
            finally
            {
                // Runs after success, after the break and after an exception. A transaction still
                // started is rolled back, and any status other than Committed forces a false
                // result.
                if (transaction != null && transaction.GetStatus() != TransactionStatus.Committed)
                {
                    if (transaction.GetStatus() == TransactionStatus.Started)
                        transaction.RollBack();
                    isOK = false;
                }
            }

            return isOK;
        }
        /// <summary>
        /// Round ducts get only the diameter parameter, and any other shape, including Invalid,
        /// takes the width and height path. Returns true whenever ele is a Duct and eleInfo is
        /// non-null, whatever SetDistance does.
        /// </summary>
        protected bool UpdateDuct(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool isUpdated = false;
            var duct = ele as Duct;
            if (duct == null || eleInfo == null)
                return isUpdated;

            if (eleInfo.Shape == HYUpdateElementShape.Round)
            {
                SetDistance(ele, BuiltInParameter.RBS_CURVE_DIAMETER_PARAM, eleInfo.Diameter / 1000.0);
            }
            else
            {
                //当前管道尺寸
                double currentWidth = GetValue(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                double currentHeight = GetValue(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);

                //根据实际管道走向设置宽高
                double width = DistanceToStd(eleInfo.Width / 1000.0);
                // The converted values are used only for the comparison below; SetDistance
                // receives the sizes divided by 1000 without DistanceToStd.
                double height = DistanceToStd(eleInfo.Height / 1000.0);

                // The larger incoming size goes to whichever side of the duct is larger now, so
                // the duct keeps its orientation. Example: a duct 500 wide by 300 high, given
                // Width 400 and Height 600, takes the else branch with height greater than width,
                // so width is set from 600 and height from 400.
                if (currentHeight > currentWidth)
                {
                    if (height > width)
                    {
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Width / 1000.0);
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Height / 1000.0);
                    }
                    else
                    {
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Height / 1000.0);
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Width / 1000.0);
                    }
                }
                else
                {
                    // The duct is at least as wide as it is high here, equal sides included, so
                    // the larger incoming size always goes to width.
                    if (height > width)
                    {
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Height / 1000.0);
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Width / 1000.0);
                    }
                    else
                    {
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_WIDTH_PARAM, eleInfo.Width / 1000.0);
                        SetDistance(ele, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, eleInfo.Height / 1000.0);
                    }
                }
            }

            isUpdated = true;
            return isUpdated;
        }
        /// <summary>
        /// Resizes every HVAC-domain connector of the accessory from the one info object, and
        /// leaves connectors of other domains alone. Returns true for an element that is not a
        /// FamilyInstance, and false if any connector update fails.
        /// </summary>
        protected bool UpdateDuctAccessory(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool isUpdated = true;
            var accessory = ele as FamilyInstance;
            if (accessory != null)
            {
                List<Connector> listConnectors = GetElementConnectors(accessory);
                foreach (Connector connector in listConnectors)
                {
                    if (connector.Domain == Domain.DomainHvac)
                    {
                        isUpdated &= UpdateConnector(connector, eleInfo);
                    }
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// Chooses a resizer by the fitting's part type. Adjustable and perpendicular taps both go
        /// to UpdateTaper, and any other part type returns false. The info must be an
        /// HYUpdateAttachedEleInfo, since only that type carries the neighbour sizes; a plain
        /// HYUpdateElementInfo returns false.
        /// </summary>
        protected bool UpdateDuctFitting(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool isUpdated = false;
            var fitting = ele as FamilyInstance;
            var duct = fitting.MEPModel as MechanicalFitting;
            var attachedEleInfo = eleInfo as HYUpdateAttachedEleInfo;
            if (fitting != null && duct != null && attachedEleInfo != null)
            {
                switch (duct.PartType)
                {
                    case PartType.Transition:
                        isUpdated = UpdateTrans(fitting, attachedEleInfo);
                        break;
                    case PartType.Elbow:
                        isUpdated = UpdateElbow(fitting, attachedEleInfo);
                        break;
                    case PartType.TapAdjustable:
                        isUpdated = UpdateTaper(fitting, attachedEleInfo);
                        break;
                    case PartType.TapPerpendicular:
                        isUpdated = UpdateTaper(fitting, attachedEleInfo);
                        break;
                    case PartType.Tee:
                        isUpdated = UpdateTee(fitting, attachedEleInfo);
                        break;
                    case PartType.Cross:
                        isUpdated = UpdateCross(fitting, attachedEleInfo);
                        break;
                    default:
                        break;
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// For each connector of the transition, finds the connector it is joined to and compares
        /// that connector's owner id with the inlet and outlet ids. A match copies that neighbour's
        /// size onto the transition's own connector. Unjoined or unmatched connectors keep their
        /// size, so the result stays true even when nothing matched. If inlet and outlet share an
        /// id, the outlet info is applied last and wins.
        /// </summary>
        protected bool UpdateTrans(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isUpdated = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> listConnectors = GetElementConnectors(fi);
                foreach (Connector cit in listConnectors)
                {
                    //查找图元对应连接图元
                    Connector refConnector = GetConnectConnector(cit);
                    if (refConnector != null)
                    {
                        //如果是进口图元
                        if (attachedEleInfo.InElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.InElementInfo);
                            }
                        }
                        //如果是出口图元
                        if (attachedEleInfo.OutElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.OutElementInfo);
                            }
                        }
                    }
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// Resizes every connector of the elbow from OutElementInfo alone, so both ends take the
        /// outlet size. Horizontal, read from the attached info itself, selects UpdateConnector;
        /// otherwise UpdateConnectorVertical keeps each connector's present orientation. With a
        /// null OutElementInfo the horizontal path returns false.
        /// </summary>
        protected bool UpdateElbow(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isUpdated = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> listConnectors = GetElementConnectors(fi);
                if (attachedEleInfo.Horizontal)
                {
                    foreach (Connector cit in listConnectors)
                    {
                        isUpdated &= UpdateConnector(cit, attachedEleInfo.OutElementInfo);
                    }
                }
                else
                {
                    foreach (Connector cit in listConnectors)
                    {
                        isUpdated &= UpdateConnectorVertical(cit, attachedEleInfo.OutElementInfo);
                    }
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// Same matching as UpdateTrans plus a side-branch neighbour. Each joined connector is
        /// resized from whichever of the inlet, outlet or side info carries the id of the element
        /// at its other end.
        /// </summary>
        protected bool UpdateTee(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isUpdated = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> listConnectors = GetElementConnectors(fi);
                foreach (Connector cit in listConnectors)
                {
                    //查找图元对应连接图元
                    Connector refConnector = GetConnectConnector(cit);
                    if (refConnector != null)
                    {
                        //如果是进口图元
                        if (attachedEleInfo.InElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.InElementInfo);
                            }
                        }
                        //如果是出口图元
                        if (attachedEleInfo.OutElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.OutElementInfo);
                            }
                        }
                        //如果是支路图元
                        if (attachedEleInfo.SideElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.SideElementInfo);
                            }
                        }
                    }
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// Extends the tee matching with a second side branch, so up to four neighbour infos are
        /// checked against each joined connector.
        /// </summary>
        protected bool UpdateCross(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isUpdated = true;
            if (fi != null && attachedEleInfo != null)
            {
                List<Connector> listConnectors = GetElementConnectors(fi);
                foreach (Connector cit in listConnectors)
                {
                    //查找图元对应连接图元
                    Connector refConnector = GetConnectConnector(cit);
                    if (refConnector != null)
                    {
                        //如果是进口图元
                        if (attachedEleInfo.InElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.InElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.InElementInfo);
                            }
                        }
                        //如果是出口图元
                        if (attachedEleInfo.OutElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.OutElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.OutElementInfo);
                            }
                        }
                        //如果是支路图元
                        if (attachedEleInfo.SideElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.SideElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.SideElementInfo);
                            }
                        }
                        //如果是支路2图元
                        if (attachedEleInfo.Side2ElementInfo != null)
                        {
                            //是同一个图元
                            if (refConnector.Owner.Id.IntegerValue == attachedEleInfo.Side2ElementInfo.ElementID)
                            {
                                isUpdated &= UpdateConnector(cit, attachedEleInfo.Side2ElementInfo);
                            }
                        }
                    }
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// Changes no connector; returns true when both arguments are non-null and false otherwise.
        /// </summary>
        protected bool UpdateTaper(FamilyInstance fi, HYUpdateAttachedEleInfo attachedEleInfo)
        {
            bool isUpdated = false;
            if (fi != null && attachedEleInfo != null)
            {
                isUpdated = true;
            }
            return isUpdated;
        }
        //根据图元信息更新连接件
        protected bool UpdateConnector(Connector conn, HYUpdateElementInfo eleInfo)
        {
            // With round info, a round connector takes half the diameter as its radius and a
            // rectangular one becomes a square of the diameter. With rectangular info, a round
            // connector takes half the larger side as its radius. Example: Width 500 and Height
            // 300 pass 0.5 and 0.3 to DistanceToStd, and the radius is half the converted width.
            // Connectors of other shapes are left unchanged but still give true, and an exception
            // while setting a size gives false.
            bool isUpdated = false;
            if (conn != null && eleInfo != null)
            {
                try
                {
                    if (eleInfo.Shape == HYUpdateElementShape.Round)
                    {
                        if (conn.Shape == ConnectorProfileType.Round)
                        {
                            // Diameter/2000 is half of Diameter/1000 on the same scale, so a
                            // Diameter of 400 gives 0.2.
                            conn.Radius = DistanceToStd(eleInfo.Diameter / 2000.0);
                        }
                        else if (conn.Shape == ConnectorProfileType.Rectangular)
                        {
                            conn.Width = DistanceToStd(eleInfo.Diameter / 1000.0);
                            conn.Height = DistanceToStd(eleInfo.Diameter / 1000.0);
                        }
                    }
                    else
                    {
                        //根据宽度高度大小确定半径大小
                        double width = DistanceToStd(eleInfo.Width / 1000.0);
                        double height = DistanceToStd(eleInfo.Height / 1000.0);
                        double radius = (height > width) ? (height / 2.0) : (width / 2.0);

                        //矩形连接件
                        if (conn.Shape == ConnectorProfileType.Round)
                        {
                            conn.Radius = radius;
                        }
                        else if (conn.Shape == ConnectorProfileType.Rectangular)
                        {
                            conn.Width = width;
                            conn.Height = height;
                        }
                    }
                    isUpdated = true;
                }
                catch (Exception ex)
                {
                    // The exception is swallowed and only leaves the result false.
                    ex.ToString();
                }
            }
            return isUpdated;
        }
        /// <summary>
        /// Round info sets Radius whatever the connector's shape. For rectangular info the
        /// connector keeps its present orientation: the larger incoming size goes to Height when
        /// the connector is now taller than wide, and otherwise to Width. Example: a connector 0.3
        /// wide and 0.5 high, given Width 800 and Height 400, takes Height from 800 and Width from
        /// 400. Exceptions give false.
        /// </summary>
        protected bool UpdateConnectorVertical(Connector conn, HYUpdateElementInfo eleInfo)
        {
            bool isUpdated = false;
            if (conn != null)
            {
                try
                {
                    //圆形连接件
                    if (eleInfo.Shape == HYUpdateElementShape.Round)
                    {
                        conn.Radius = DistanceToStd(eleInfo.Diameter / 2000.0);
                    }
                    else
                    {
                        double width = DistanceToStd(eleInfo.Width / 1000.0);
                        double height = DistanceToStd(eleInfo.Height / 1000.0);

                        if (conn.Height > conn.Width)
                        {
                            if (height > width)
                            {
                                conn.Height = height;
                                conn.Width = width;
                            }
                            else
                            {
                                conn.Width = height;
                                conn.Height = width;
                            }
                        }
                        else
                        {
                            // A connector that is square or wider than high gets the larger
                            // incoming size as its width.
                            if (height < width)
                            {
                                conn.Height = height;
                                conn.Width = width;
                            }
                            else
                            {
                                conn.Width = height;
                                conn.Height = width;
                            }
                        }
                    }

                    isUpdated = true;
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            return isUpdated;
        }
    }
}
