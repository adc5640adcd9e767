/*
 * Temporarily swaps the fittings that a pipe type's routing preferences use and later restores
 * them. GetRules or GetRule saves the current rule lists for the keys it changes, clears them and
 * sets fittings found or loaded by GetFittingFamilySymbol, returning the saved lists keyed the
 * same way. SetRules or SetRule replays that dictionary to restore them. Each method opens its own
 * Transaction or SubTransaction only when bNewTran is true, otherwise it relies on one the caller
 * has open. SetEmptyLength sets a blank-length parameter on tee and elbow fittings and zeroes a
 * leader parameter on neighbouring transitions.
 */
namespace WelviVio.MEP
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using WelviVio.Revit;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class PipeConfigurationManagement
    {
        /// <summary>
        /// Reads a size from the family name: the text after the first "R" must be a whole integer
        /// and is doubled, e.g. a name "XR15" yields 30. An R at index 0, no R, or a non-numeric
        /// suffix (which throws inside the try) all return 0.
        /// </summary>
        public static int GetSprinklerDiameter(FamilySymbol sprSym)
        {
            int nDN = 0;
            try
            {
                if (sprSym == null)
                    return nDN;
                string sprName = sprSym.FamilyName;
                int eleNum = sprName.IndexOf("R");
                if (eleNum > 0)
                {
                    string strDN = sprName.Substring(eleNum + 1);
                    nDN = Convert.ToInt32(strDN);
                    nDN *= 2;
                }
            }
            catch
            {

            }
            return nDN;
        }
        /// <summary>
        /// Get the rules that connect the different pipe segments and assigment of nominal sizes and corresponding fittings.
        /// </summary>
        /// <param name="doc">激活文档对象</param>
        /// <returns></returns>
        public static Dictionary<int, IList<RoutingPreferenceRule>> GetRules(int nPipeType, Document doc,bool bNewTran)
        {
            // The index counts into the PipeType elements in the order HYElementFilter returns
            // them; an out-of-range index throws to the caller, as this overload has no catch.
            List<Element> pipetypes = WelviVio.Revit.HYElementFilter.GetElementByClass(typeof(PipeType), doc);
            PipeType pipeType = pipetypes[nPipeType] as PipeType;
            return  GetRules(pipeType, doc, bNewTran);
        }
        /// <summary>
        /// Get the rules that connect the different pipe segments and assigment of nominal sizes and corresponding fittings.
        /// </summary>
        /// <param name="doc">激活文档对象</param>
        /// <returns></returns>
        public static Dictionary<int, IList<RoutingPreferenceRule>> GetRules(PipeType pipeType,Document doc, bool bNewTran, int typeNum=1)
        {
            Transaction trans = null;
            Dictionary<int, IList<RoutingPreferenceRule> > segmentRules = new Dictionary<int, IList<RoutingPreferenceRule> >();
            try
            {
                // With bNewTran false the caller must already have a transaction open, because the
                // rule changes and any family load below modify the document.
                if (bNewTran)
                {
                    trans = new Transaction(doc, "获得及替换管件");
                    trans.Start();
                }
                IList<RoutingPreferenceRule> rule1List = null;
                ElementId fittingId = null;
                // Keys 1 and 2 are each saved and replaced only when their fitting symbol is
                // found; key 3 is saved unchanged so a later SetRules also rewrites it with its
                // own rules.
                if (typeNum == 1)  
                {
                    fittingId = GetFittingFamilySymbol(doc, 1);
                    if (fittingId != null)
                    {
                        rule1List = WelviVio.Revit.UnifiedModified.GetSegmentRuleFitting(pipeType, 1);
                        segmentRules.Add(1, rule1List);
                        WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType, 1);
                        WelviVio.Revit.UnifiedModified.SetSegmentFitting(pipeType, 1, fittingId, "鸿业弯头");
                    }
                    fittingId = GetFittingFamilySymbol(doc, 2);
                    if (fittingId != null)
                    {
                        rule1List = WelviVio.Revit.UnifiedModified.GetSegmentRuleFitting(pipeType, 2);
                        segmentRules.Add(2, rule1List);
                        WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType, 2);
                        WelviVio.Revit.UnifiedModified.SetSegmentFitting(pipeType, 2, GetFittingFamilySymbol(doc, 2), "鸿业三通");
                    }
                    rule1List = WelviVio.Revit.UnifiedModified.GetSegmentRuleFitting(pipeType, 3);
                    segmentRules.Add(3, rule1List);
                }
                else if (typeNum == 31 || typeNum == 32 || typeNum == 53)
                {
                    // For these codes the new fitting goes to key 2 but nothing is saved, so the
                    // returned dictionary is empty and passing it to SetRules restores nothing.
                    fittingId = GetFittingFamilySymbol(doc, typeNum);
                    WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType, 2);
                    WelviVio.Revit.UnifiedModified.SetSegmentFitting(pipeType, 2, fittingId, "机械三通");
                }
                else if (typeNum == 41 || typeNum == 42 || typeNum == 54)
                {
                    // Same as the branch above, but key 3 is replaced; other typeNum values change
                    // nothing and return an empty dictionary.
                    fittingId = GetFittingFamilySymbol(doc, typeNum);
                    WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType, 3);
                    WelviVio.Revit.UnifiedModified.SetSegmentFitting(pipeType, 3, GetFittingFamilySymbol(doc, typeNum), "机械四通");
                }
                if (bNewTran) { trans.Commit(); }
                return segmentRules;
            }
            catch (Exception ex)
            {
                // A partially filled dictionary is returned so the caller can still restore those
                // keys; with none saved the result is null. When bNewTran is true the finally
                // block rolls back this method's changes anyway.
                if (segmentRules.Count !=0) 
                    return segmentRules;
                string astrlog = ex.ToString();
                return null;
            }
            finally
            {
                // Rolls back only a transaction this method started and did not commit, which
                // covers the exception path.
                if (bNewTran && trans != null && !(trans.GetStatus() == TransactionStatus.Committed))
                {
                    trans.RollBack();
                }
            }
        }
        /// <summary>
        /// 获得铜管的连接规则
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="pipeType"></param>
        /// <returns></returns>
        public static Dictionary<int, IList<RoutingPreferenceRule> > GetRule(PipeType pipeType,Document doc,bool bNewTran)
        {
            // A SubTransaction can only start inside a Transaction the caller already has open on
            // the document.
            SubTransaction trans = null;
            try
            {
                if (bNewTran)
                {
                    trans = new SubTransaction(doc);
                    trans.Start();
                }

                Dictionary<int, IList<RoutingPreferenceRule>> segmentRules = new Dictionary<int, IList<RoutingPreferenceRule>>();

                // Unlike GetRules, keys 1 and 2 are replaced without checking that the fitting
                // symbol was found, and key 3 is neither saved nor changed.
                IList<RoutingPreferenceRule> rule1List = WelviVio.Revit.UnifiedModified.GetSegmentRuleFitting(pipeType,1);
                segmentRules.Add(1, rule1List);
                WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType,1);
                WelviVio.Revit.UnifiedModified.SetSegmentFitting(pipeType,1, GetFittingFamilySymbol(doc,1), "鸿业弯头");

                rule1List = WelviVio.Revit.UnifiedModified.GetSegmentRuleFitting(pipeType,2);
                segmentRules.Add(2, rule1List);
                WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType,2);
                WelviVio.Revit.UnifiedModified.SetSegmentFitting(pipeType,2, GetFittingFamilySymbol(doc,2), "鸿业三通");
                if (bNewTran) trans.Commit();
                return segmentRules;
            }
            catch 
            {
                // Any failure returns null with no saved lists, leaving nothing to restore from;
                // with bNewTran true the rollback below undoes this method's changes.
                return null;
            }
            finally
            {
                if (bNewTran && trans != null && !(trans.GetStatus() == TransactionStatus.Committed))
                {
                    trans.RollBack();
                }
            }
        }
        /// <summary>
        /// 获得管件族类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nType"></param>
        /// <returns></returns>
        private static ElementId GetFittingFamilySymbol(Document doc, int nType)
        {
            try
            {
                string fittingName = "";
                string fittingPath = "";
                // Maps each fitting code to a family name; a code not listed here leaves the name
                // unset.
                if (nType == 1)
                {
                    fittingName = "弯头_空白";
                }
                else if (nType == 2)
                {
                    fittingName = "变径三通_空白";
                }
                else if (nType == 31)
                {
                    fittingName = "机械三通_丝接";
                }
                else if (nType == 32)
                {
                    fittingName = "机械三通_卡箍";
                }
                else if (nType == 41)
                {
                    fittingName = "机械四通_丝接";
                }
                else if (nType == 42)
                {
                    fittingName = "机械四通_卡箍";
                }
                else if (nType == 53)
                {
                    fittingName = "变径三通_卡箍1";
                }
                else if (nType == 54)
                {
                    fittingName = "四通_卡箍1";
                }
                // The symbol is looked up by name first, and the family is loaded only when it is
                // absent, from Product.FamilyLocation, a folder named by the Revit version number,
                // then "Fitting", as the name plus ".rfa"; loading needs an open transaction.
                FamilySymbol symbol0 = WelviVio.Revit.BradaDor.GetFamilySymbol(fittingName, doc);
                if (symbol0 == null)
                {
                    fittingPath = Path.Combine(WelviVio.LIB.Product.FamilyLocation, WelviVio.Revit.RevitVersion.GetVersionNumber(doc), "Fitting", fittingName + ".rfa");
                    doc.LoadFamily(fittingPath);
                }
                // Looked up again after the load; if the symbol is still absent, or anything
                // throws, the result is null.
                symbol0 = WelviVio.Revit.BradaDor.GetFamilySymbol(fittingName, doc);
                if (symbol0 == null)
                    return null;
                return symbol0.Id;
            }
            catch
            {
                return null;
            }
            
        }
        /// <summary>
        /// 修改管道连接规则
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="segmentRules"></param>
        public static void SetRules(int nPipeType, Document doc, Dictionary<int, IList<RoutingPreferenceRule>> segmentRules, bool bNewTran)
        {
            try
            {
                // Index lookup as in GetRules, but here an out-of-range index or any other failure
                // is caught and ignored.
                List<Element> pipetypes = WelviVio.Revit.HYElementFilter.GetElementByClass(typeof(PipeType), doc);
                PipeType pipeType = pipetypes[nPipeType] as PipeType;
                SetRules(pipeType, doc, segmentRules, bNewTran);
            }
            catch (Exception ex)
            {
                string astrlog = ex.Message;
            }
        }
        /// <summary>
        /// 修改管道连接规则
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="segmentRules"></param>
        public static void SetRules(PipeType pipeType, Document doc, Dictionary<int, IList<RoutingPreferenceRule>> segmentRules, bool bNewTran)
        {
            Transaction trans = null;
            try
            {
                if (bNewTran)
                {
                    trans = new Transaction(doc, "返回管件");
                    trans.Start();
                }

                // Each saved key is cleared and then refilled with its saved list; keys not in the
                // dictionary are left as they are.
                foreach (KeyValuePair<int, IList<RoutingPreferenceRule>> seg in segmentRules)
                {
                    WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType, seg.Key);
                    WelviVio.Revit.UnifiedModified.SetSegmentRuleFitting(pipeType, seg.Key, seg.Value);
                }
                if (bNewTran)
                {
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed. With bNewTran true the finally rollback undoes every
                // key restored so far; with false, keys already restored stay in the caller's
                // transaction.
                string astrlog = ex.Message;
            }
            finally
            {
                if (bNewTran && trans != null && !(trans.GetStatus() == TransactionStatus.Committed))
                {
                    trans.RollBack();
                }
            }
        }
        /// <summary>
        /// 修改管道连接规则
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="segmentRules"></param>
        public static void SetRule(PipeType pipeType, Document doc, Dictionary<int, IList<RoutingPreferenceRule>> segmentRules,bool bNewTran)
        {
            // SubTransaction variant of SetRules with the same restore loop; it needs an enclosing
            // Transaction already open.
            SubTransaction trans=null;
            try
            {
                if (bNewTran)
                {
                    trans = new SubTransaction(doc);
                    trans.Start();
                }
                foreach (KeyValuePair<int, IList<RoutingPreferenceRule>> seg in segmentRules)
                {
                    WelviVio.Revit.UnifiedModified.ClearSegmentFitting(pipeType,seg.Key);
                    WelviVio.Revit.UnifiedModified.SetSegmentRuleFitting(pipeType,seg.Key, seg.Value);
                }
                if (bNewTran) 
                {
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                string astrlog = ex.Message;
            }
            finally
            {
                if (bNewTran && trans != null && !(trans.GetStatus()==TransactionStatus.Committed))
                {
                    trans.RollBack();
                }
            }
        }

        /// <summary>
        /// 304.8 is millimetres per foot, so tees get dLen converted from millimetres to Revit's
        /// internal feet and elbows half of that, since 609.6 is twice 304.8. For example, dLen 100
        /// sets about 0.328 on a tee and about 0.164 on an elbow.
        /// </summary>
        public static void SetEmptyLength(double dLen, Document doc,ICollection<ElementId> fittings, bool bNewTran)
        {
            Transaction trans = null;
            try
            {
                if (bNewTran)
                {
                    trans = new Transaction(doc, "返回管件");
                    trans.Start();
                }
                WelviVio.Revit.HYRotateFamilyInstance moveRotate = new WelviVio.Revit.HYRotateFamilyInstance();
                foreach (var id in fittings)
                {
                    var elem = doc.GetElementById(id);
                    // Ids that are not family instances, or whose MEPModel is not a
                    // MechanicalFitting, are skipped; fittings other than tees and elbows are left
                    // unchanged.
                    if (!(elem is FamilyInstance))
                        continue;
                    var fin = elem as FamilyInstance;
                    if (fin != null && fin.MEPModel != null && fin.MEPModel as Autodesk.Revit.DB.Mechanical.MechanicalFitting != null)
                    {
                        if ((fin.MEPModel as MechanicalFitting).PartType == PartType.Tee)
                        {
                            var entity = fin.GetParameter("空白区域长度");
                            if (entity != null && !entity.IsReadOnly)
                            {
                                entity.Set(dLen / 304.8);
                                // The leader-offset parameter is zeroed, and neighbouring
                                // transitions updated, only when the blank-length parameter was
                                // writable and has just been set.
                                var annotationCrop = fin.GetParameter(BuiltInParameter.LEADER_OFFSET_SHEET);
                                if (annotationCrop != null && !annotationCrop.IsReadOnly)
                                {
                                    annotationCrop.Set(0);
                                    SetTranteAnnotations(fin);
                                }
                            }
                            // Called with (0, 1, 0) for every tee, whether or not its parameters
                            // were set.
                            moveRotate.MoveFamilyInstance(fin, new XYZ(0, 1, 0));
                        }
                        else if ((fin.MEPModel as MechanicalFitting).PartType == PartType.Elbow)
                        {
                            var entity = fin.GetParameter("空白区域长度");
                            if (entity != null && !entity.IsReadOnly)
                            {
                                entity.Set(dLen / 609.6);
                                var annotationCrop = fin.GetParameter(BuiltInParameter.LEADER_OFFSET_SHEET);
                                if (annotationCrop != null && !annotationCrop.IsReadOnly)
                                {
                                    annotationCrop.Set(0);
                                    SetTranteAnnotations(fin);
                                }
                            }
                            // Likewise called for every elbow regardless of the parameter outcome.
                            moveRotate.MoveFamilyInstance(fin, new XYZ(0, 1, 0));
                        }
                    }
                }
                if (bNewTran)
                {
                    // Regenerate runs only when this method owns the transaction; with bNewTran
                    // false regeneration is left to the caller.
                    doc.Regenerate();
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed; with bNewTran true the rollback below undoes every
                // fitting changed so far.
                string astrlog = ex.Message;
            }
            finally
            {
                if (bNewTran && trans != null && !(trans.GetStatus() == TransactionStatus.Committed))
                {
                    trans.RollBack();
                }
            }
        }

        /// <summary>
        /// Expects fin.MEPModel to be non-null, which SetEmptyLength checks before calling. For
        /// each connected connector it finds the element on the other side; if that is a mechanical
        /// fitting with PartType Transition, its LEADER_OFFSET_SHEET parameter is zeroed when
        /// writable. Any exception ends the loop silently.
        /// </summary>
        public static void SetTranteAnnotations(FamilyInstance fin)
        {
            try
            {
                foreach (Connector conn in fin.MEPModel.ConnectorManager.Connectors)
                {
                    if (!conn.IsConnected) continue;
                    var c = GetConnectConnector(conn);
                    if (c == null) continue;
                    var teelem = c.Owner;
                    if (teelem == null) continue;
                    if ((teelem is FamilyInstance) && (teelem as FamilyInstance).MEPModel != null && (teelem as FamilyInstance).MEPModel as Autodesk.Revit.DB.Mechanical.MechanicalFitting != null)
                    {
                        var tee = (teelem as FamilyInstance).MEPModel as MechanicalFitting;
                        if (tee.PartType == PartType.Transition)
                        {
                            var entity = teelem.GetParameter(BuiltInParameter.LEADER_OFFSET_SHEET);
                            if (entity != null && !entity.IsReadOnly)
                            {
                                entity.Set(0);
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns null for a null or unconnected connector, or when no connected connector
        /// qualifies.
        /// </summary>
        public static Connector GetConnectConnector(Connector connector)
        {
            Connector result = null;
            if (connector != null)
            {
                if (connector.IsConnected)
                {
                    ConnectorSet connectorSet = connector.AllRefs;
                    ConnectorSetIterator it = connectorSet.ForwardIterator();
                    while (it.MoveNext())
                    {
                        Connector c = it.Current as Connector;
                        // Comparing owners by UniqueId skips connectors on the same element, so
                        // only a neighbour's connector can be returned.
                        if (c != null && c.Owner.UniqueId != connector.Owner.UniqueId)
                        {
                            // The first End, Curve or Reference connector wins; connectors of
                            // other types are passed over and the search continues.
                            if (c.ConnectorType == ConnectorType.End || c.ConnectorType == ConnectorType.Curve || c.ConnectorType == ConnectorType.Reference)
                            {
                                result = c;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

    }
}
