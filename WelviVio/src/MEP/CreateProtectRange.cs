/*
 * Draws a circular protection-range detail curve around each chosen sprinkler,
 * mechanical-equipment or fire-alarm device, and keeps track of which curve belongs to which
 * device. Devices come either from a rectangle pick through one of the two nested selection
 * filters, or from every matching instance in a view. For each device the creation loops remove
 * the circle recorded last time in extensible storage, read a radius from the device's parameters,
 * and draw a full circle at the device's location. They then apply a category-specific line style
 * obtained through DefinitionLineType and record the new curve id back on the device. Every model
 * change runs in a SubTransaction, so callers must already hold an open Transaction on the
 * document.
 */
namespace WelviVio.MEP
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using WelviVio.Revit;
    public class CreateProtectRange
    {
        /// <summary>
        /// Picks devices with the rectangle pick that matches the scenario. Any scenario other than
        /// HyGPS or HyDQ leaves the list null, so callers must handle a null result.
        /// </summary>
        public IList<Element> GeteElementByRectangle(Document doc, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            IList<Element> collection = null;
            if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyGPS)
            {
                collection = this.GetGPSElementByRectangle(doc);
            }
            else if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyDQ)
            {
                collection = this.GetDQElementByRectangle(doc);
            }
            return collection;
        }

        /// <summary>
        /// Prompts the user to drag a rectangle. The filter keeps only mechanical equipment and
        /// sprinklers, so other elements inside the rectangle are ignored. Pressing Esc makes Revit
        /// throw OperationCanceledException to the caller.
        /// </summary>
        public IList<Element> GetGPSElementByRectangle(Document doc)
        {
            Selection selection = new UIDocument(doc).Selection;
            IList<Element> collection = selection.PickElementsByRectangle(new GPSMassSelectionFilter(), "请框选要添加检查范围的感应器消防设备…");
            return collection;
        }

        /// <summary>
        /// Same rectangle pick as the GPS version, but the filter keeps only fire-alarm devices.
        /// </summary>
        public IList<Element> GetDQElementByRectangle(Document doc)
        {
            Selection selection = new UIDocument(doc).Selection;
            IList<Element> collection = selection.PickElementsByRectangle(new DQMassSelectionFilter(), "请框选要添加检查范围的感应器…");
            return collection;
        }

        /// <summary>
        /// Collects every matching instance visible in the given view instead of asking the user.
        /// WhereElementIsNotElementType drops family types, so only placed devices get circles.
        /// Every scenario other than HyGPS falls through to the fire-alarm filter.
        /// </summary>
        public IList<Element> GetElementByView(Document doc, View view, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            ElementCategoryFilter categoryFilter1 = new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment);
            ElementCategoryFilter categoryFilter2 = new ElementCategoryFilter(BuiltInCategory.OST_Sprinklers);
            ElementCategoryFilter categoryFilter3 = new ElementCategoryFilter(BuiltInCategory.OST_FireAlarmDevices);
            // GPS takes sprinklers and mechanical equipment, DQ fire-alarm devices, as the manual picks do.
            ElementFilter categoryFilter = rangeCheckApplicatScenarios == HyRangeCheckMajor.HyGPS ? (ElementFilter)new LogicalOrFilter(categoryFilter1, categoryFilter2) : categoryFilter3;
            IList<Element> collection = new FilteredElementCollector(doc, view.Id).WherePasses(categoryFilter).WhereElementIsNotElementType().ToElements();
            return collection;
        }

        /// <summary>
        /// Draws one range circle per device in the given view, working through the collection in
        /// order. It returns only the circles actually drawn. A device whose radius is missing or
        /// too small gets no new circle, but its old circle has already been removed.
        /// </summary>
        public List<DetailCurve> CreatDetailCurve(Document doc, View view, IList<Element> collection, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            string sharedParamPath = Path.Combine(WelviVio.LIB.Product.WorkingLocation, "HYShared Parameters.txt");
            List<DetailCurve> list = new List<DetailCurve>();
            foreach (Element elem in collection)
            {
                Element element = elem;
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    // Removing the previously recorded circle first stops a re-run from stacking a
                    // second circle on the same device.
                    this.DeleteTags(doc, element);
                    subTransaction.Commit();
                }
                double detailCurveRadius = this.GetDetailCurveRadius(element, rangeCheckApplicatScenarios);
                // Radii below 0.328 in internal units are skipped. This includes the 0 that
                // GetDetailCurveRadius returns when no radius parameter has a value.
                if (detailCurveRadius < 0.328)
                    continue;
                DetailCurve detailCurve = this.CreateDetailCurve(doc, view, element, detailCurveRadius);
                ElementId detailLineStyleId = null;
                // The constructor is used only for its out value: the id of the line style that
                // matches the device's category, which is created the first time it is needed.
                new DefinitionLineType(doc, element, detailCurve, out detailLineStyleId);
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    // Setting the curve's graphics-style parameter is what applies that line style
                    // to the circle.
                    detailCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(detailLineStyleId);
                    subTransaction.Commit();
                }
                doc.Regenerate();
                // Stores the new circle's id on the device, so the next DeleteTags call for this
                // device can find and delete this circle.
                this.RecordLastTimeTags(doc, element, new List<Element>()
          {
            (Element) detailCurve
          });
                list.Add(detailCurve);
            }
            return list;
        }

        /// <summary>
        /// Same pipeline as CreatDetailCurve, but it draws through CreateActiveViewDetailCurve,
        /// which takes no view argument.
        /// </summary>
        public List<DetailCurve> CreatActiveViewDetailCurve(Document doc, IList<Element> collection, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            string sharedParamPath = Path.Combine(WelviVio.LIB.Product.WorkingLocation, "HYShared Parameters.txt");
            List<DetailCurve> list = new List<DetailCurve>();
            foreach (Element elem in collection)
            {
                Element element = elem;
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    this.DeleteTags(doc, element);
                    subTransaction.Commit();
                }
                double detailCurveRadius = this.GetDetailCurveRadius(element, rangeCheckApplicatScenarios);
                if (detailCurveRadius < 0.328)
                    continue;
                // No view is passed here; the circle goes through CreatHYDetailCurve instead of
                // NewDetailCurve.
                DetailCurve detailCurve = this.CreateActiveViewDetailCurve(doc, element, detailCurveRadius);
                ElementId detailLineStyleId = null;
                new DefinitionLineType(doc, element, detailCurve, out detailLineStyleId);
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    detailCurve.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(detailLineStyleId);
                    subTransaction.Commit();
                }
                doc.Regenerate();
                this.RecordLastTimeTags(doc, element, new List<Element>()
          {
            (Element) detailCurve
          });
                list.Add(detailCurve);
            }
            return list;
        }

        /// <summary>
        /// For HyGPS, the first named radius parameter is used when it exists and has a value;
        /// otherwise the second one is used. For HyDQ, only the second parameter is read, and it is
        /// multiplied by the feet-per-metre factor, so a stored 2.5 yields about 8.2. If no
        /// parameter applies, the method returns 0.
        /// </summary>
        public double GetDetailCurveRadius(Element elem, HyRangeCheckMajor rangeCheckApplicatScenarios)
        {
            double num = 0.0;
            if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyGPS)
            {
                if (this.IsParamExist(elem, "喷淋半径") && this.GetParameterByName(elem, "喷淋半径").HasValue)
                    num = this.GetParameterByName(elem, "喷淋半径").AsDouble();
                else if (this.IsParamExist(elem, "保护半径") && this.GetParameterByName(elem, "保护半径").HasValue)
                    num = this.GetParameterByName(elem, "保护半径").AsDouble();
            }
            else if (rangeCheckApplicatScenarios == HyRangeCheckMajor.HyDQ && this.IsParamExist(elem, "保护半径") && this.GetParameterByName(elem, "保护半径").HasValue)
                num = this.GetParameterByName(elem, "保护半径").AsDouble() * 3.2808398950131235;
            return num;
        }

        /// <summary>
        /// Defines a text shared parameter, bound to the device's category, whose name is "Hy_"
        /// plus the category name plus a fixed suffix. The definition comes from the given
        /// shared-parameter file. It then writes the curve's id into that parameter. If the element
        /// still exposes no parameter of that name, nothing is written.
        /// </summary>
        public void CreateSharedParames(Document doc, string sharedParamPath, Element elem, DetailCurve detailCurve)
        {
            SharedParameters sharedParameters = new SharedParameters();
            Category category = elem.Category;
            string paramname = "Hy_" + elem.Category.Name + "保护范围";
            ParameterType paramdefinition = ParameterType.Text;
            sharedParameters.DefineSharedParameters(new UIDocument(doc).Application, sharedParamPath, category, paramname, paramdefinition);
            IList<Parameter> parameters = elem.GetParameters(paramname);
            if (parameters.Count == 0)
                return;
            parameters[0].Set(((Element)detailCurve).Id.ToString());
        }
        /// <summary>通过参数名返回构件参数实例</summary>
        /// <param name="elem"></param>
        /// <param name="strParamName"></param>
        /// <returns></returns>
        public Parameter GetParameterByName(Element elem, string strParamName)
        {
            // Returns null rather than throwing when no parameter has this name. When several
            // parameters share the name, the first one GetParameters lists is used.
            Parameter parameter = (Parameter)null;
            IList<Parameter> parameters = elem.GetParameters(strParamName);
            if (parameters.Count != 0)
                parameter = Enumerable.ElementAt<Parameter>((IEnumerable<Parameter>)parameters, 0);
            return parameter;
        }
        /// <summary>判断构建是否存在参数</summary>
        /// <param name="elem"></param>
        /// <param name="strParamName"></param>
        /// <returns></returns>
        public bool IsParamExist(Element elem, string strParamName)
        {
            // Checks only that the name exists. The parameter may still be unset, which is why
            // callers also test HasValue.
            IList<Parameter> parameters = elem.GetParameters(strParamName);
            return parameters.Count != 0;
        }

        /// <summary>
        /// Draws a full circle, from 0 to 2π in the plane spanned by BasisX and BasisY, in the
        /// given view. A line-based device is centred on its midpoint: ends (0,0,0) and (10,0,0)
        /// give a centre of (5,0,0). A point-based device is centred on its point. Any other kind
        /// of location returns null without drawing.
        /// </summary>
        public DetailCurve CreateDetailCurve(Document doc, View view, Element elem, double radius)
        {
            DetailCurve detailCurve = (DetailCurve)null;
            XYZ center = (XYZ)null;
            Location location = elem.Location;
            if (location is LocationCurve)
            {
                LocationCurve locationCurve = location as LocationCurve;
                XYZ startPoint = locationCurve.Curve.GetEndPoint(0);
                XYZ endPoint = locationCurve.Curve.GetEndPoint(1);
                center = (startPoint + endPoint) / 2.0;
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    detailCurve = doc.Create.NewDetailCurve(view, doc.CreatHYArc(center, radius, 0.0, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY));
                    subTransaction.Commit();
                }
            }
            else if (location is LocationPoint)
            {
                LocationPoint locationPoint = location as LocationPoint;
                center = locationPoint.Point;
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    detailCurve = doc.Create.NewDetailCurve(view, doc.CreatHYArc(center, radius, 0.0, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY));
                    subTransaction.Commit();
                }
            }
            return detailCurve;
        }

        /// <summary>
        /// Same centring rules as CreateDetailCurve, including the null result for other location
        /// kinds.
        /// </summary>
        public DetailCurve CreateActiveViewDetailCurve(Document doc, Element elem, double radius)
        {
            DetailCurve detailCurve = (DetailCurve)null;
            XYZ center = (XYZ)null;
            Location location = elem.Location;
            if (location is LocationCurve)
            {
                LocationCurve locationCurve = location as LocationCurve;
                XYZ startPoint = locationCurve.Curve.GetEndPoint(0);
                XYZ endPoint = locationCurve.Curve.GetEndPoint(1);
                center = (startPoint + endPoint) / 2.0;
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    detailCurve = doc.CreatHYDetailCurve(doc.CreatHYArc(center, radius, 0.0, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY));
                    subTransaction.Commit();
                }
            }
            else if (location is LocationPoint)
            {
                LocationPoint locationPoint = location as LocationPoint;
                center = locationPoint.Point;
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    detailCurve = doc.CreatHYDetailCurve(doc.CreatHYArc(center, radius, 0.0, 2.0 * Math.PI, XYZ.BasisX, XYZ.BasisY));
                    subTransaction.Commit();
                }
            }
            return detailCurve;
        }

        /// <summary>
        /// The device's per-category range parameter holds a comma-separated list of curve ids. The
        /// element must carry this parameter, because the lookup result is dereferenced without a
        /// check.
        /// </summary>
        public void DeletOldDetailCurve(Document doc, View view, Element elem, DetailCurve detailCurve)
        {
            string paramName = "Hy_" + elem.Category.Name + "保护范围";
            Parameter rangeParam = this.GetParameterByName(elem, paramName);
            // An unset parameter takes the else branch and starts the list with the new id alone.
            if (rangeParam.HasValue)
            {
                char[] separators = new char[1] { ',' };
                // RemoveEmptyEntries drops the blank pieces that doubled, leading or trailing
                // commas would otherwise produce.
                foreach (string idValue in rangeParam.AsString().Split(separators, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Ids are compared as strings against every curve element in the view. The
                    // break stops the inner scan at the first match, since element ids are unique.
                    foreach (ElementId curveId in new FilteredElementCollector(doc, view.Id).OfClass(typeof(CurveElement)).ToElementIds())
                    {
                        if (curveId.ToString().Equals(idValue))
                        {
                            using (SubTransaction subTransaction = new SubTransaction(doc))
                            {
                                subTransaction.Start();
                                doc.Delete(curveId);
                                subTransaction.Commit();
                            }
                            break;
                        }
                    }
                }
                Parameter recordParam = this.GetParameterByName(elem, paramName);
                string oldValue = recordParam.AsString();
                // Appends the new id after the existing text: "101,205" becomes "101,205,309" for
                // new curve 309.
                recordParam.Set(oldValue + "," + ((Element)detailCurve).Id.ToString());
            }
            else
            {
                Parameter recordParam = this.GetParameterByName(elem, paramName);
                recordParam.Set(((Element)detailCurve).Id.ToString());
            }
        }

        /// <summary>
        /// Same id-list handling as DeletOldDetailCurve, but it searches the document's active view
        /// instead of a given view.
        /// </summary>
        public void DeletActiveViewOldDetailCurve(Document doc, Element elem, DetailCurve detailCurve)
        {
            string paramName = "Hy_" + elem.Category.Name + "保护范围";
            Parameter rangeParam = this.GetParameterByName(elem, paramName);
            if (rangeParam.HasValue)
            {
                char[] separators = new char[1] { ',' };
                foreach (string idValue in rangeParam.AsString().Split(separators, StringSplitOptions.RemoveEmptyEntries))
                {
                    foreach (ElementId curveId in new FilteredElementCollector(doc, doc.ActiveView.Id).OfClass(typeof(CurveElement)).ToElementIds())
                    {
                        if (curveId.ToString().Equals(idValue))
                        {
                            using (SubTransaction subTransaction = new SubTransaction(doc))
                            {
                                subTransaction.Start();
                                doc.Delete(curveId);
                                subTransaction.Commit();
                            }
                            break;
                        }
                    }
                }
                Parameter recordParam = this.GetParameterByName(elem, paramName);
                string oldValue = recordParam.AsString();
                recordParam.Set(oldValue + "," + ((Element)detailCurve).Id.ToString());
            }
            else
            {
                Parameter recordParam = this.GetParameterByName(elem, paramName);
                recordParam.Set(((Element)detailCurve).Id.ToString());
            }
        }

        /// <summary>
        /// Returns the first ViewFamilyType whose family is FloorPlan. First throws
        /// InvalidOperationException when the document has none.
        /// </summary>
        public ViewFamilyType GetFloorPlanViewFamilyType(Document doc)
        {
            FilteredElementCollector elementCollector = new FilteredElementCollector(doc);
            elementCollector.OfClass(typeof(ViewFamilyType));
            return Enumerable.First<ViewFamilyType>(Enumerable.Cast<ViewFamilyType>((IEnumerable)elementCollector), (Func<ViewFamilyType, bool>)(vft => vft.ViewFamily == ViewFamily.FloorPlan));
        }

        /// <summary>
        /// Keeps only views whose type id equals that single floor-plan type, so plans that use any
        /// other floor-plan type are not returned.
        /// </summary>
        public List<View> GetFloorPlanViews(Document doc)
        {
            ViewFamilyType floorPlanViewFamilyType = this.GetFloorPlanViewFamilyType(doc);
            List<View> viewList = new List<View>();
            IList<Element> elements = new FilteredElementCollector(doc).OfClass(typeof(View)).ToElements();
            if (elements != null)
            {
                foreach (Element element in elements)
                {
                    if (element is View view && view.GetTypeId() == floorPlanViewFamilyType.Id)
                        viewList.Add(view);
                }
            }
            return viewList;
        }

        public void RecordLastTimeTags(Document doc, Element elem, List<Element> newgrpElements)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Element newgrpElement in newgrpElements)
                stringBuilder.Append("@" + newgrpElement.Id.IntegerValue.ToString());
            Guid guid = new Guid("C0C7C53C-8A31-4562-88A0-293290913CA8");
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = (Autodesk.Revit.DB.ExtensibleStorage.Schema)null;
            // Schema.Lookup returns null until the schema exists in the session. The first call
            // therefore builds it with public read and write access, and later calls reuse it.
            if (Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid) == null)
            {
                Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder schemaBuilder = new Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder(guid);
                schemaBuilder.SetReadAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(Autodesk.Revit.DB.ExtensibleStorage.AccessLevel.Public);
                schemaBuilder.SetSchemaName("RecordTagElems");
                schemaBuilder.SetDocumentation("Data store for Tags info in a water pit");
                Autodesk.Revit.DB.ExtensibleStorage.FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField("RecordTagElems", typeof(string));
                schema = schemaBuilder.Finish();
            }
            else
                schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid);
            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);
            Autodesk.Revit.DB.ExtensibleStorage.Field field = schema.GetField("RecordTagElems");
            entity.Set<string>("RecordTagElems", stringBuilder.ToString());
            // Elements of a linked document cannot be modified from the host, so for a linked
            // device the entity is stored on the active view instead.
            if (elem.Document.IsLinked)
                ((Element)doc.ActiveView).SetEntity(entity);
            else
                elem.SetEntity(entity);
        }
        /// <summary>
        /// Reverses RecordLastTimeTags: it reads the '@'-separated ids stored on the element and
        /// deletes each element that still exists. It returns quietly when the schema is not
        /// registered yet, when the element carries no entity for it, or when the field is empty.
        /// Non-numeric pieces and ids of elements that are already gone are skipped.
        /// </summary>
        public void DeleteTags(Document doc, Element element)
        {
            Guid guid = new Guid("C0C7C53C-8A31-4562-88A0-293290913CA8");
            if (Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid) == null)
                return;
            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = element.GetEntity(Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid));
            if (entity.Schema == null)
                return;
            string field = entity.Get<string>(Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid).GetField("RecordTagElems"));
            if (string.IsNullOrEmpty(field))
                return;
            char[] separators = new char[1] { '@' };
            foreach (string str in field.Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                int result;
                if (int.TryParse(str, out result))
                {
                    ElementId elementId = new ElementId(result);
                    Element tagElement = doc.GetElement(elementId);
                    if (tagElement != null)
                        doc.DeleteElement(tagElement);
                }
            }
        }
        /// <summary>
        /// Lets the rectangle pick accept only mechanical equipment and sprinklers. Elements
        /// without a category are rejected before their category id is read.
        /// </summary>
        public class GPSMassSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                return elem.Category != null && (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment || elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers);
            }

            /// <summary>
            /// Refuses every reference, so only whole elements can be picked.
            /// </summary>
            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }

        /// <summary>
        /// Lets the rectangle pick accept only fire-alarm devices. Uncategorised elements are
        /// rejected.
        /// </summary>
        public class DQMassSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                return elem.Category != null && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_FireAlarmDevices;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }
}
