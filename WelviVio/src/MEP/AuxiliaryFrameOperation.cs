/*
 * Draws and tracks square outlines for pipes, keeping each pipe's settings in an
 * extensible-storage entity whose Length, Angle, StrIds and GroupID fields are all strings. Every
 * read and write first gets the schema through CreateAuxiliaryFrameSchema, which registers it on
 * first use. ShowAllAuxiliaryFrame rebuilds the outlines: it deletes existing outline groups found
 * by their line style. Then, for each pipe with a stored nonzero Length, it draws a square at the
 * pipe's start point and writes the new group id back into StrIds. The style name set in
 * SetAuxiliaryFrameCurve is the one DeleteAllAuxiliaryFrame matches on, so the two must stay
 * equal.
 */
namespace WelviVio.MEP
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.UI;
    using WelviVio.LIB;
    using WelviVio.Revit;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class AuxiliaryFrameOperation
    {
        /// <summary>
        /// Identifies the extensible-storage schema; entities already saved in models are found
        /// only under this exact GUID, so changing it leaves existing pipe data unreadable by this
        /// class.
        /// </summary>
        public static readonly Guid AuxiliaryFrameGUID = new Guid("{8244A72D-313D-490B-850F-49C09C0DFB21}");
        /// <summary>
        /// 设置附着线的样式
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="curve"></param>
        public void SetAuxiliaryFrameCurve(Document doc, DetailCurve curve)
        {
            // ReturnLineStyleId resolves the style named "HY-AuxiliaryFrameLine";
            // DeleteAllAuxiliaryFrame recognises outline curves only by this style name.
            curve.LineStyle = doc.GetElement(DefinitionLineType.ReturnLineStyleId(doc, curve, "HY-AuxiliaryFrameLine"));
        }

        public Pipe SetAuxiliaryFramePipe(Document doc, Pipe pipe, bool isAuxiliaryFrame, double Length, double Angle, string StrIds)
        {
            // Stores Length and Angle as their Convert.ToString text alongside StrIds through
            // WriteAuxiliaryFrame; a GroupID already in the pipe's entity is left as it was.
            return (Pipe)WriteAuxiliaryFrame(pipe, System.Convert.ToString(Length), System.Convert.ToString(Angle), StrIds);
        }

        public Pipe SetAuxiliaryFramePipeGroup(Document doc, Pipe pipe, Group group)
        {
            Schema schema = CreateAuxiliaryFrameSchema();
            Entity entity = pipe.GetEntity(schema);
            // GetEntity gives an entity with a null Schema rather than null when the pipe has
            // none, so both cases start a fresh entity; reusing an existing one keeps its Length,
            // Angle and StrIds.
            if (entity == null || entity.Schema == null)
            {
                entity = new Entity(schema);
            }
            Field field = schema.GetField("GroupID");
            if (field != null && entity != null)
            {
                // Only GroupID is written, holding the group's element id as its ToString text.
                entity.Set(field, group.Id.ToString());
                pipe.SetEntity(entity);
            }
            return pipe;
        }

        public Pipe SetAuxiliaryFramePipeGroup(Document doc, Pipe pipe, string groupID)
        {
            Schema schema = CreateAuxiliaryFrameSchema();
            Entity entity = pipe.GetEntity(schema);
            if (entity == null || entity.Schema == null)
            {
                entity = new Entity(schema);
            }
            Field field = schema.GetField("GroupID");
            if (field != null && entity != null)
            {
                // Same as the Group overload, but the caller's string is stored as given, with no
                // check that it names a group.
                entity.Set(field, groupID);
                pipe.SetEntity(entity);
            }
            return pipe;
        }

        /// <summary>
        /// 清空附着线
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public void DeleteAllAuxiliaryFrame(Document doc)
        {
            // Scans every CurveElement; only detail curves with the outline style count, and they
            // are removed by deleting their group, so such a curve that is not in a group (GroupId
            // not above zero) stays.
            var elems = WelviVio.Revit.HYElementFilter.GetElementByClass(typeof(CurveElement), doc).Cast<CurveElement>().ToList();
            foreach (CurveElement curveElement in elems)
            {
                // IsValidObject is tested first because curves later in the list may already have
                // gone with a group deleted on an earlier pass.
                if (curveElement.IsValidObject && curveElement is DetailCurve && curveElement.LineStyle.Name == "HY-AuxiliaryFrameLine")
                {
                    if (curveElement.GroupId.IntegerValue > 0)
                    {
                        Element svcgr = doc.GetElement(curveElement.GroupId);
                        if (svcgr != null && svcgr.IsValidObject)
                        {
                            doc.DeleteElement(svcgr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获得附着线
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public void ShowAllAuxiliaryFrame(UIDocument uidoc)
        {
            string StrIds = string.Empty;
            // Existing outlines are cleared first so each run leaves one square per qualifying
            // pipe instead of stacking new ones over old.
            DeleteAllAuxiliaryFrame(uidoc.Document);
            var elems = WelviVio.Revit.HYElementFilter.GetElementByClass(typeof(Pipe), uidoc.Document).Cast<Pipe>().ToList();
            foreach (Pipe elem in elems)
            {
                string Length = ReadAuxiliaryFrameLength(elem);
                // Pipes with no stored Length, or the text "0", get no outline and keep their
                // stored data unchanged.
                if (string.IsNullOrEmpty(Length) || Length == "0") continue;
                if (!string.IsNullOrEmpty(Length))
                {
                    // The square is centred on end point 0 of the pipe's location curve; the cast
                    // requires the pipe's Location to be a LocationCurve.
                    StrIds = CreateAuxiliaryFrame(uidoc, ((LocationCurve)elem.Location).Curve.GetEndPoint(0), System.Convert.ToDouble(Length));
                }
                string Angle = ReadAuxiliaryFrameAngle(elem);
                    // Writes Length and Angle back after their double round trip and replaces
                    // StrIds with the id of the group just created.
                    SetAuxiliaryFramePipe(uidoc.Document,elem,true, System.Convert.ToDouble(Length), System.Convert.ToDouble(Angle), StrIds);
                }
            }
        

        /// <summary>
        /// 通过构件读取附着线的GroupId
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        public string ReadAuxiliaryFrameGroupId(Element elem)
        {
            // Returns string.Empty when the element has no entity for this schema or the field is
            // missing; otherwise the stored text.
            string str = string.Empty;
            Schema schema = CreateAuxiliaryFrameSchema();
            Entity ent = elem.GetEntity(schema);
            Field field = schema.GetField("GroupID");
            if (field != null && ent != null && ent.Schema != null)
            {
                str = ent.Get<string>(field);
            }

            return str;
        }
        /// <summary>
        /// 通过构件读取附着线的长度
        /// </summary>
        /// <param name="Length"></param>
        /// <returns></returns>
        public string ReadAuxiliaryFrameLength(Element elem)
        {
            // Same lookup as ReadAuxiliaryFrameGroupId for the Length field; ShowAllAuxiliaryFrame
            // treats an empty result or "0" as no outline.
            string str = string.Empty;
            Schema schema = CreateAuxiliaryFrameSchema();
            Entity ent = elem.GetEntity(schema);
            Field field = schema.GetField("Length");
            if (field != null && ent != null && ent.Schema != null)
            {
                str = ent.Get<string>(field);
            }

            return str;
        }
        /// <summary>
        /// 通过构件读取附着线的角度
        /// </summary>
        /// <param name="Angle"></param>
        /// <returns></returns>
        public string ReadAuxiliaryFrameAngle(Element elem)
        {
            // Same lookup for the Angle field.
            string str = string.Empty;
            Schema schema = CreateAuxiliaryFrameSchema();
            Entity ent = elem.GetEntity(schema);
            Field field = schema.GetField("Angle");
            if (field != null && ent != null && ent.Schema != null)
            {
                str = ent.Get<string>(field);
            }
            return str;
        }
        /// <summary>
        /// 通过构件读取附着线的IDs
        /// </summary>
        /// <param name="StrIds"></param>
        /// <returns></returns>
        public string ReadAuxiliaryFrameStrIds(Element elem)
        {
            // Same lookup for StrIds, which ShowAllAuxiliaryFrame fills with the outline group's
            // id.
            string str = string.Empty;
            Schema schema = CreateAuxiliaryFrameSchema();
            Entity ent = elem.GetEntity(schema);
            Field field = schema.GetField("StrIds");
            if (field != null && ent != null && ent.Schema != null)
            {
                str = ent.Get<string>(field);
            }
            return str;
        }
        /// <summary>
        /// 创建附着线
        /// </summary>
        /// <param name="uidoc"></param>
        /// <param name="ptCur"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private string CreateAuxiliaryFrame(UIDocument uidoc, XYZ ptCur, double length)
        {
            ElementSet elementSet = new ElementSet();
            string StrIds = string.Empty;
            // A zero length draws nothing and returns an empty id string.
            if (length == 0) return StrIds;
            // Each corner is offset by half of mmToFeet(length) in both X and Y from ptCur, giving
            // a square of side mmToFeet(length) centred on ptCur; e.g. if mmToFeet(length) is
            // 0.656, every corner sits 0.328 off the centre in each axis.
            XYZ ptLD = ptCur - new XYZ(NumbericTools.mmToFeet(length) / 2, -NumbericTools.mmToFeet(length) / 2, 0);

            XYZ ptRT = ptCur - new XYZ(NumbericTools.mmToFeet(length) / 2, NumbericTools.mmToFeet(length) / 2, 0);

            XYZ ptRD = ptCur - new XYZ(-NumbericTools.mmToFeet(length) / 2, -NumbericTools.mmToFeet(length) / 2, 0);
            XYZ ptLT = ptCur - new XYZ(-NumbericTools.mmToFeet(length) / 2, NumbericTools.mmToFeet(length) / 2, 0);

            // With these offsets the lines ptLD→ptRT→ptLT→ptRD→ptLD trace the left, bottom, right
            // and top sides as one closed loop.
            List<Curve> curves = new List<Curve>();
            curves.Add(Line.CreateBound(ptLD, ptRT));
            curves.Add(Line.CreateBound(ptRT, ptLT));
            curves.Add(Line.CreateBound(ptLT, ptRD));
            curves.Add(Line.CreateBound(ptRD, ptLD));
            foreach (Curve curve in curves)
            {
                // Detail curves belong to a single view, so the outline is drawn only in the
                // active view.
                DetailCurve tempDetailcurve = uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, curve);
                SetAuxiliaryFrameCurve(uidoc.Document,tempDetailcurve);
                elementSet.Insert(tempDetailcurve);
            }
            uidoc.Document.Regenerate();
            Group svcgr = WelviVio.Revit.RevitDocumentExtension.CreatHYGroup(uidoc.Document, elementSet);
            // This group id text is what ShowAllAuxiliaryFrame stores in StrIds.
            StrIds = svcgr.Id.ToString();
            return StrIds;
        }
        /// <summary>
        /// 创建附着线参数
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private Schema CreateAuxiliaryFrameSchema()
        {
            // Lookup returns the schema once it has been built in this session or loaded with a
            // model that holds it, so the builder below runs only when neither has happened.
            Schema schema = Schema.Lookup(AuxiliaryFrameGUID);
            if (schema != null)
            {
                return schema;
            }
            SchemaBuilder schemaBuilder = new SchemaBuilder(AuxiliaryFrameGUID);
            schemaBuilder.SetSchemaName("AuxiliaryFrameExtension");

            // All four fields are strings, so numbers go through text conversion on every write
            // and read.
            schemaBuilder.AddSimpleField("Length", typeof(string));
            schemaBuilder.AddSimpleField("Angle", typeof(string));
            schemaBuilder.AddSimpleField("StrIds", typeof(string));
            schemaBuilder.AddSimpleField("GroupID", typeof(string));
            schema = schemaBuilder.Finish();

            return schema;
        }
        /// <summary>
        /// 附着线参数
        /// </summary>
        /// <param name="Length"></param>
        /// <param name="Angle"></param>
        /// <param name="StrIds"></param>
        /// <returns></returns>
        private Element WriteAuxiliaryFrame(Element elem, string Length, string Angle, string StrIds)
        {
            Schema schema = CreateAuxiliaryFrameSchema();
            Entity entity = elem.GetEntity(schema);
            // Reusing the existing entity keeps its GroupID; without one, a new entity starts with
            // all fields unset.
            if (entity == null || entity.Schema == null)
            {
                entity = new Entity(schema);
            }
            Field field = schema.GetField("Length");
            if (field != null && entity != null)
            {
                entity.Set(field, Length);
                // SetEntity runs after each field; the last call stores the entity with Length,
                // StrIds and Angle all set.
                elem.SetEntity(entity);
            }
            Field field1 = schema.GetField("StrIds");
            if (field1 != null && entity != null)
            {
                entity.Set(field1, StrIds);
                elem.SetEntity(entity);
            }
            Field field2 = schema.GetField("Angle");
            if (field2 != null && entity != null)
            {
                entity.Set(field2, Angle);
                elem.SetEntity(entity);
            }
            return elem;
        }

    }
}
