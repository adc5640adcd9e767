/*
 * Applies calculated results, given as a list of element records, to elements of the open Revit
 * document. UpdateElementInfo removes a trailing ".rvt" from the document title and passes it to
 * the virtual Update. Update opens one transaction, walks the records in order, and sends each
 * element it finds to an update method chosen by category. It then regenerates and commits, and
 * rolls back if any step fails. The base class resizes pipes and the connectors they touch, while
 * PlumbingSystemUpdater also stores sprinkler flow in extensible storage after the commit; the
 * connector, category and unit helpers are shared with subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace WelviVio.Revit
{
    public class ElementsUpdater
    {
        /// <summary>
        /// Holds the reason for the last failure: the title-mismatch message, the text of a caught
        /// exception, or the message UpdateElementInfo sets when there is nothing to update. A
        /// later success does not clear it.
        /// </summary>
        public string FailedString
        {
            get;
            set;
        }

        /// <summary>
        /// The records to apply, set once by the constructor. Each carries a document title, an
        /// element id and values such as PipeDN.
        /// </summary>
        protected List<HYUpdateElementInfo> nodesToUpdate = null;
        protected Document document = null;
        public ElementsUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
        {
            this.document = doc;
            this.nodesToUpdate = listNodes;
        }

        /// <summary>
        /// Returns true only when every pipe update succeeds, every record matches docTitle and the
        /// transaction commits. The first record whose DocumentTitle differs stops the loop. The
        /// records already applied before it still reach Regenerate and Commit.
        /// </summary>
        protected virtual bool Update(string docTitle)
        {
            bool updated = true;

            List<HYUpdateElementInfo> connectorEleInfos = new List<HYUpdateElementInfo>();

            Transaction transUpdateEle = new Transaction(this.document, "更新数据");
            transUpdateEle.Start();
            try
            {
                foreach (HYUpdateElementInfo info in this.nodesToUpdate)
                {
                    if (info.DocumentTitle == docTitle)
                    {
                        // A record whose id resolves to no element is skipped and does not change
                        // the result.
                        Element ele = this.document.GetElement(new ElementId(info.ElementID));
                        if (ele != null)
                        {
                            // Only pipe curves are handled here; an element of any other category
                            // is passed over and leaves the flag as it was.
                            if (CheckCategory(ele, BuiltInCategory.OST_PipeCurves))
                            {
                                updated &= UpdatePipe(ele, info);
                            }
                        }
                    }
                    else
                    {
                        FailedString = "图元所属文档与当前文档不匹配";
                        updated = false;
                        break;
                    }
                }
                // Regenerating inside the transaction recomputes the geometry that depends on the
                // new diameters and connector radii before the commit.
                this.document.Regenerate();
                // The commit status is combined with the flag built up by the loop, so an earlier
                // false, including a title mismatch, is kept when the commit succeeds.
                updated &= transUpdateEle.Commit() == TransactionStatus.Committed;
            }
            catch (Exception ex)
            {
                FailedString = ex.ToString();
                updated = false;
            }
            finally
            {
                // Any path that leaves the transaction started but not committed, such as an
                // exception or a commit that returned another status, is rolled back here and
                // reported as false.
                if (transUpdateEle != null && transUpdateEle.HasStarted() 
                    && transUpdateEle.GetStatus() != TransactionStatus.Committed)
                {
                    transUpdateEle.RollBack();
                    updated = false;
                }
            }

            return updated;
        }

        /// <summary>
        /// Entry point for callers. A title of "Pipes.rvt" becomes "Pipes", the form compared with
        /// each record's DocumentTitle. Because the index must be greater than zero, a title that
        /// begins with ".rvt" is left as it is.
        /// </summary>
        public bool UpdateElementInfo()
        {
            bool updated = false;

            string linkedTitle = document.Title;
            if (linkedTitle.LastIndexOf(".rvt") > 0)
            {
                linkedTitle = linkedTitle.Substring(0, linkedTitle.LastIndexOf(".rvt"));
            }
                        
            // With a null document or a null or empty record list, no transaction is opened and
            // the method fails with the message that the data belongs to a linked project.
            if (this.document != null && this.nodesToUpdate != null && this.nodesToUpdate.Count > 0)
            {
                updated = Update(linkedTitle);
            }
            else
            {
                FailedString = "该数据是链接文件工程的计算结果，与当前文档不符";
                updated = false;
            }

            return updated;
        }

        /// <summary>
        /// Returns the first connector joined to the given one that belongs to a different element,
        /// compared by UniqueId, and whose type is End, Curve or AllModes. Other types, such as
        /// logical connectors, are passed over. Returns null when the input is null or unconnected,
        /// or when no partner qualifies.
        /// </summary>
        protected Connector GetConnectConnector(Connector connector)
        {
            Connector ret = null;
            if (connector != null)
            {
                if (connector.IsConnected)
                {
                    ConnectorSet connSet = connector.AllRefs;
                    ConnectorSetIterator iter = connSet.ForwardIterator();
                    while (iter.MoveNext())
                    {
                        Connector other = iter.Current as Connector;
                        if (other != null && other.Owner.UniqueId != connector.Owner.UniqueId)
                        {
                            if (other.ConnectorType == ConnectorType.End ||
                                other.ConnectorType == ConnectorType.Curve ||
                                other.ConnectorType == ConnectorType.AllModes)
                            {
                                ret = other;
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The checks run in order: a family instance with an MEP model first, then an MEP system,
        /// then an MEP curve such as a pipe. Any other element, or null, gives null.
        /// </summary>
        protected ConnectorSet GetConnectors(Element element)
        {
            if (element == null) return null;
            FamilyInstance fi = element as FamilyInstance;
            if (fi != null && fi.MEPModel != null)
            {
                return fi.MEPModel.ConnectorManager.Connectors;
            }
            MEPSystem mep = element as MEPSystem;
            if (mep != null)
            {
                return mep.ConnectorManager.Connectors;
            }
            MEPCurve mepCurve = element as MEPCurve;
            if (mepCurve != null)
            {
                return mepCurve.ConnectorManager.Connectors;
            }
            return null;
        }

        /// <summary>
        /// Compares the element's category id with the document's category for the built-in value,
        /// so a null element gives false instead of a match.
        /// </summary>
        protected bool CheckCategory(Element elem, BuiltInCategory buildInCatID)
        {
            if (elem == null) return false;
            Categories cats = elem.Document.Settings.Categories;
            Category cat = cats.get_Item(buildInCatID);
            return elem.Category.Id == cat.Id;
        }

        /// <summary>
        /// PipeDN is in millimetres, and dividing by 304.8 gives feet, the API's length unit: DN
        /// 100 becomes about 0.328 ft. After setting the diameter, the method walks the pipe's
        /// connectors and resizes each joined neighbour connector to match. It returns true
        /// whenever it completes; errors surface as exceptions that Update catches.
        /// </summary>
        protected bool UpdatePipe(Element ele, HYUpdateElementInfo eleInfo)
        {
            bool ret = true;
            // 更新管径
            if (eleInfo.PipeDN > 0)
            {
                #region
                Autodesk.Revit.DB.Parameter paraPipeDN = ele.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                if (paraPipeDN != null)
                {
                    paraPipeDN.Set(eleInfo.PipeDN / 304.8);
                }
                ConnectorSet conns = GetConnectors(ele);
                ConnectorSetIterator connIter = conns.ForwardIterator();
                while (connIter.MoveNext())
                {
                    Autodesk.Revit.DB.Connector conn = connIter.Current as Autodesk.Revit.DB.Connector;
                    if (conn.IsConnected)
                    {
                        Connector connFitting = this.GetConnectConnector(conn);

                        // connFitting is null when no qualifying partner is found, and that
                        // connector is skipped. A non-family owner, such as another pipe, ends
                        // the scan of the remaining connectors.
                        if (connFitting == null)
                        {
                            continue;
                        }
                        FamilyInstance fiFitting = connFitting.Owner as FamilyInstance;
                        if (fiFitting == null)
                        {
                            break;
                        }
                        // When the neighbour is a tee, the pipe's type gets that tee's symbol: its
                        // routing entry at index 2 is cleared and then set to the tee. The radius
                        // step below still runs for the tee.
                        MechanicalFitting mechFitting = fiFitting.MEPModel as MechanicalFitting;
                        if (mechFitting != null && mechFitting.PartType == PartType.Tee)
                        {
                            Pipe pipe = ele as Pipe;
                            if (pipe == null)
                                break;
                            PipeType pipeType = pipe.PipeType;
                            UnifiedModified.ClearSegmentFitting(pipeType, 2);
                            UnifiedModified.SetSegmentFitting(pipeType, 2, fiFitting.Symbol.Id, "鸿业三通");

                        }
                        // When the neighbour is a transition, the scan stops before the
                        // transition's radius is changed, and this pipe's remaining connectors
                        // stay as they were.
                        if (mechFitting != null && mechFitting.PartType == PartType.Transition)
                        {
                            break;
                        }

                        Element connElement = connFitting.Owner;
                        // The category id is cast to the BuiltInCategory enum. Only pipe
                        // accessories, pipes and pipe fittings receive the new radius, which is
                        // half the diameter: DN 100 gives 100 / 304.8 / 2 ≈ 0.164 ft.
                        BuiltInCategory builtInConnElemCategory = (BuiltInCategory)connElement.Category.Id.IntegerValue;

                        if (builtInConnElemCategory == BuiltInCategory.OST_PipeAccessory ||
                            builtInConnElemCategory == BuiltInCategory.OST_PipeCurves ||
                            builtInConnElemCategory == BuiltInCategory.OST_PipeFitting)
                        {
                            connFitting.Radius = eleInfo.PipeDN / 304.8 / 2;
                        }

                    }
                }
                #endregion
            }
            
           
            return ret;
        }

        /// <summary>
        /// Writes a value already in internal units; a missing parameter is skipped silently.
        /// </summary>
        protected void SetValue(Element elem, BuiltInParameter builtInParam, double valueImperial)
        {
            Parameter paraToSet = elem.GetParameter(builtInParam);
            if (paraToSet != null)
            {
                paraToSet.Set(valueImperial);
            }
        }

        /// <summary>
        /// Takes metres and converts them through DistanceToStd before writing, for example 0.1 for
        /// a 100 mm diameter.
        /// </summary>
        protected void SetDistance(Element elem, BuiltInParameter builtInParam, double value)
        {
            double dist = DistanceToStd(value);
            SetValue(elem, builtInParam, dist);
        }

        /// <summary>
        /// Returns the raw internal double, or 0 when the element lacks the parameter, so a 0
        /// cannot be told apart from a missing parameter.
        /// </summary>
        protected double GetValue(Element elem, BuiltInParameter builtInParam)
        {
            Parameter para = elem.GetParameter(builtInParam);
            if (para == null) return 0d;
            double v = para.AsDouble();
            return v;
        }

        /// <summary>
        /// Converts metres to the API's internal length value through UnitConvert, using the metres
        /// display unit.
        /// </summary>
        protected double DistanceToStd(double meters)
        {
            double distImperial = UnitConvert.CovertToAPI(meters, DisplayUnitType.DUT_METERS);
            return distImperial;
        }

        /// <summary>
        /// A family instance gives its MEP model's manager; any other element is treated as an MEP
        /// curve.
        /// </summary>
        protected ConnectorManager GetElementConnectorManager(Element element)
        {
            ConnectorManager connManager = null;
            if (element is FamilyInstance)
            {
                FamilyInstance fi = element as FamilyInstance;
                connManager = fi.MEPModel.ConnectorManager;
            }
            else
            {
                MEPCurve mepCurve = element as MEPCurve;
                connManager = mepCurve.ConnectorManager;
            }
            return connManager;
        }

        /// <summary>
        /// Keeps only connectors in the piping and HVAC domains. The list is empty, not null, when
        /// none of them match.
        /// </summary>
        protected List<Connector> GetElementConnectors(Element element)
        {
            ConnectorManager connManager = GetElementConnectorManager(element);
            if (connManager == null) return null;
            List<Connector> connectors = new List<Connector>();
            foreach (Connector conn in connManager.Connectors)
            {
                if (conn.Domain == Domain.DomainPiping || conn.Domain == Domain.DomainHvac)
                {
                    connectors.Add(conn);
                }
            }
            return connectors;
        }
    }

    /// <summary>
    /// Adds sprinkler handling to the base update. Pipes are resized in the main transaction, and
    /// sprinklers are collected there and given their flow afterwards.
    /// </summary>
    public class PlumbingSystemUpdater : ElementsUpdater
    {
        public PlumbingSystemUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
            : base(doc, listNodes)
        {

        }

        /// <summary>
        /// Sprinkler records are only gathered during the loop, and their flow is written after the
        /// commit. WriteFlowToSprinkler and schema creation each start their own Transaction, and
        /// Revit does not allow one to start while another is open.
        /// </summary>
        protected override bool Update(string docTitle)
        {
            // This starts as true. A false from a pipe, a title mismatch, the commit status or a
            // sprinkler write makes the final result false.
            bool updated = true;

            List<HYUpdateElementInfo> connectorEleInfos = new List<HYUpdateElementInfo>();

            Transaction transUpdateEle = new Transaction(this.document, "更新数据");
            transUpdateEle.Start();
            try
            {
                foreach(HYUpdateElementInfo info in this.nodesToUpdate)
                {
                    if (info.DocumentTitle == docTitle)
                    {
                        Element ele = this.document.GetElement(new ElementId(info.ElementID));
                        if (ele != null)
                        {
                            if (CheckCategory(ele, BuiltInCategory.OST_PipeCurves))
                            {
                                updated &= UpdatePipe(ele, info);
                            }
                            else if(CheckCategory(ele,BuiltInCategory.OST_Sprinklers))
                            {
                                connectorEleInfos.Add(info);
                            }
                        }
                    }
                    else
                    {
                        FailedString = "图元所属文档与当前文档不匹配";
                        updated = false;
                        break;
                    }
                }
                this.document.Regenerate();
                updated &= transUpdateEle.Commit() == TransactionStatus.Committed;

                // Each sprinkler write runs in its own transaction after the main commit. A failed
                // write makes the result false but cannot undo the pipe changes, because the
                // finally block finds the main transaction already committed.
                foreach (HYUpdateElementInfo connectorinfo in connectorEleInfos)
                {
                    Element connectorele = document.GetElement(new ElementId(connectorinfo.ElementID));
                    if (connectorele != null)
                    {
                        updated &= WriteFlowToSprinkler(connectorele, connectorinfo.FLow);
                    }
                }
            }
            catch (Exception ex)
            {
                FailedString = ex.ToString();
                updated = false;
            }
            finally
            {
                if (transUpdateEle != null && transUpdateEle.HasStarted() && transUpdateEle.GetStatus() != TransactionStatus.Committed)
                {
                    transUpdateEle.RollBack();
                    updated = false;
                }
            }

            return updated;
        }

        /// <summary>
        /// Fixed identity of the sprinkler flow schema. Schema.Lookup finds an existing schema by
        /// it, and both reading and writing rely on this same value.
        /// </summary>
        public static readonly Guid guidOfSprinklerSchema = new Guid("FCD17400-66EF-442C-A5ED-24953123520F");

        /// <summary>
        /// 根据元素和参数，生成一个新的Schema
        /// </summary>
        /// <param name="doc">元素所在的Document对象</param>
        /// <param name="schemaGuid">Guid对象，用于创建新的Schema对象</param>
        /// <returns>Schema对象</returns>
        static Schema CreateSprinklerSchema(Document doc, Guid schemaGuid, double obj)
        {
            // Reuses a schema already registered under the GUID. Otherwise it builds one with
            // public read and write access and a single double field typed as piping flow, then
            // commits it in its own transaction. If building fails, the transaction is rolled back
            // and null is returned.
            Schema schema = Schema.Lookup(schemaGuid);
            if (null == schema)
            {
                Transaction trans = new Transaction(doc, "CreateSprinlerSchema");
                try
                {
                    trans.Start();

                    SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
                    schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                    schemaBuilder.SetSchemaName("SprinklerExtensibleData");
                    FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField("SprinklerFlow", typeof(double));
                    fieldBuilder.SetUnitType(Autodesk.Revit.DB.UnitType.UT_Piping_Flow);

                    schema = schemaBuilder.Finish();

                    trans.Commit();
                }
                catch
                {
                    trans.RollBack();
                }
            }
            return schema;
        }

        /// <summary>
        /// 将计算node到elem的流量扩展数据加到elem上
        /// </summary>
        public static bool WriteFlowToSprinkler(Element elem, double flow)
        {
            // Returns false when the schema cannot be found or created, when its name differs from
            // the expected one, or when any step throws. It returns true once Commit returns
            // without throwing.
            bool ret = false;
            Document doc = elem.Document;
            Transaction trans = new Transaction(doc, "WriteExtensibleStorage");
            Schema schema = CreateSprinklerSchema(doc, guidOfSprinklerSchema, flow);
            if (schema != null && schema.SchemaName == "SprinklerExtensibleData")
            {
                try
                {
                    trans.Start();
                    Entity entity = new Entity(schema);

                    Field fieldFlow = schema.GetField("SprinklerFlow");

                    // The value is given in litres per second and the unit is passed along, so
                    // Revit stores it converted to its internal flow unit; 1.5 means 1.5 L/s.
                    entity.Set(fieldFlow, flow, DisplayUnitType.DUT_LITERS_PER_SECOND);

                    // Setting a new entity replaces any earlier entity of the same schema on the
                    // element, so only the latest flow is kept.
                    elem.SetEntity(entity);
                    trans.Commit();

                    ret = true;
                }
                catch
                {
                    trans.RollBack();
                }
            }

            return ret;
        }

        /// <summary>
        /// 从elem扩展数据里读出node的流量
        /// </summary>
        public static double ReadFlowFromSrpinkler(Element elem)
        {
            // Returns 0 when the schema is not registered, the element has no valid entity or the
            // read throws, so 0 also stands for missing data.
            double flow = 0.0;
            Document doc = elem.Document;
            Schema schema = Schema.Lookup(guidOfSprinklerSchema);
            if (schema != null && schema.SchemaName == "SprinklerExtensibleData")
            {
                try
                {
                    Entity entity = elem.GetEntity(schema);
                    if (entity != null && entity.IsValid())
                    {
                        // Read back in litres per second, the same unit used when writing.
                        flow = entity.Get<Double>(schema.GetField("SprinklerFlow"),
                        DisplayUnitType.DUT_LITERS_PER_SECOND);
                    }

                }
                catch
                {

                }
            }

            return flow;
        }
    }
}
