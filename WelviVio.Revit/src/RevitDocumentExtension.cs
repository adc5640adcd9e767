/*
 * Static helpers over the Revit API that create and look up model elements (lines, arcs, walls,
 * ducts, pipes, grids, levels, loads, text notes, 3D views) and set per-view category visibility
 * and graphic overrides. Most methods pass their arguments to one Revit call, or add a small step
 * such as converting millimetres to feet, regenerating, or moving an element that was created at
 * the view origin. Text-note creation looks up a text type by name in the document; if none is
 * found it copies one from a template project file in a sub-transaction, and if that fails it
 * takes the first text type found. Methods that change the document must run inside a transaction
 * the caller has open. CreateModelLineBox is the exception: it opens its own transaction. Grid
 * creation calls the private vertical-range helpers, which stretch each new grid from the lowest
 * level elevation to the highest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using WelviVio.Revit;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Color = Autodesk.Revit.DB.Color;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit函数重写，扩展
    /// </summary>
    public static class RevitDocumentExtension
    {
        /// <summary>
        /// Tolerance used only by LessThan. It keeps two level elevations that differ by less than
        /// 1e-9 from being treated as ordered.
        /// </summary>
        const double _epsDouble = 1E-09;
        /// <summary>
        /// Uses the template file only when a template name is given and bTemplateFileName is true.
        /// In every other case, including a non-null name with the flag false, the project is
        /// created from unitSystem alone.
        /// </summary>
        public static Document NewProjectDocument(UIApplication app, UnitSystem unitSystem, bool bTemplateFileName = false, string templateFileName = null)
        {
            Document doc = null;
            if (templateFileName == null)
            {
                doc = app.Application.NewProjectDocument(unitSystem);
            }
            else
            {
                if (bTemplateFileName)
                {
                    doc = app.Application.NewProjectDocument(templateFileName);
                }
                else
                {
                    doc = app.Application.NewProjectDocument(unitSystem);
                }
            }
            return doc;
        }

        /// <summary>
        /// When ifNonCopy is false the mirrored copies are added and the originals stay in place.
        /// When it is true the given elements themselves are mirrored.
        /// </summary>
        public static void MirrorElements(Document inputDoc, ICollection<ElementId> inputElementId, Plane inputPlan, bool ifNonCopy)
        {
            ElementTransformUtils.MirrorElements(inputDoc, inputElementId, inputPlan, ifNonCopy);
        }

        public static double GetTextWidthFactory()
        {
            return 0.59;
        }
        /// <summary>
        /// 重新赋值详图类型的填充
        /// </summary>
        /// <param name="filledRegionType"></param>
        /// <param name="elemId"></param>
        public static void SetFilledRegionTypeFillPattern(this FilledRegionType filledRegionType, ElementId elemId)
        {
            filledRegionType.ForegroundPatternId = elemId;
        }

        public static double GetVersionTextWidthFactory()
        {
            return 1.25;
        }

        /// <summary>
        /// Plain lookup of an element by id. Contains and GetElementByRef both depend on it, so its
        /// null result for an unknown id becomes their "not found".
        /// </summary>
        public static Element GetElementById(this Document revitDocument, ElementId elementId)
        {
            Element result = null;
            result = revitDocument.GetElement(elementId);
            return result;
        }

        /// <summary>
        /// The three points set the plane: bubbleEnd and freeEnd give the line in the view, and
        /// thirdPnt fixes the plane's tilt through that line. The plane is created in pView.
        /// </summary>
        public static ReferencePlane CreatReferencePlane2(this Document revitDoc, XYZ bubbleEnd, XYZ freeEnd, XYZ thirdPnt, View pView)
        {
            ReferencePlane result = null;
            result = revitDoc.Create.NewReferencePlane2(bubbleEnd, freeEnd, thirdPnt, pView);
            return result;
        }
        /// <summary>
        /// Returns the outdoor air per person of the first Space the zone's iterator yields. It
        /// returns 0 when the zone has no spaces or none of them cast to Space, so 0 can mean
        /// either "no space" or a real zero value.
        /// </summary>
        public static double GetHYOutDoorAirPerPerson(this Autodesk.Revit.DB.Mechanical.Zone zone)
        {
            double result = 0;
            SpaceSetIterator iterator = zone.Spaces.ForwardIterator();
            // The iterator has to be reset so that the first MoveNext lands on the first space.
            iterator.Reset();
            while (iterator.MoveNext())
            {
                Space space = iterator.Current as Space;
                if (space == null)
                {
                    continue;
                }
                // Only one space is read; the values of the other spaces in the zone are not
                // compared or averaged.
                result = space.OutdoorAirPerPerson;
                break;
            }
            return result;
        }
        /// <summary>
        /// Start and end parameters are angles along the ellipse. For example, 0 to π gives the
        /// half on the positive side of yAxis.
        /// </summary>
        public static Curve HYCreateEllipse(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter)
        {
            Curve result = null;
            result = Ellipse.CreateCurve(center, xRadius, yRadius, xAxis, yAxis, startParameter, endParameter);
            return result;
        }
        public static void HYSetVisibility(this View view, Category category, bool visible)
        {
            // Categories the view reports as not hideable are skipped without a message.
            // SetHYVisibility below calls SetCategoryHidden directly, and Revit raises an
            // exception there for such categories.
            if (view.CanCategoryBeHidden(category.Id))
                view.SetCategoryHidden(category.Id, !visible);
        }

        /// <summary>
        /// Collects the id of every element in the set and groups them all in one call. An element
        /// id that cannot be grouped makes NewGroup fail for the whole set.
        /// </summary>
        public static Group CreatHYGroup(this Document revitDocument, ElementSet elemSet)
        {
            Group result = null;
            ICollection<ElementId> elemIds = new List<ElementId>();
            foreach (Element item in elemSet)
            {
                elemIds.Add(item.Id);
            }
            result = revitDocument.Create.NewGroup(elemIds);
            return result;
        }

        /// <summary>
        /// Every exception from Arc.Create is swallowed, so invalid input such as a zero radius or
        /// equal start and end angles comes back as null. Callers must check for null.
        /// </summary>
        public static Arc CreatHYArc(this Document revitDocument, XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Arc arc = null;
            try
            {
                arc = Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis);
            }
            catch
            {
            }
            return arc;
        }

        /// <summary>
        /// Same null-on-failure behaviour as the axis-based overload; here the arc lies in the
        /// given plane.
        /// </summary>
        public static Arc CreatHYArc(this Document revitDocument, Plane plane, double radius, double startAngle, double endAngle)
        {
            Arc arc = null;
            try
            {
                arc = Arc.Create(plane, radius, startAngle, endAngle);
            }
            catch
            {
            }
            return arc;
        }
        /// <summary>
        /// Unlike the angle-based overloads this one has no try/catch. Collinear or coincident
        /// points throw to the caller instead of returning null.
        /// </summary>
        public static Arc CreatHYArc(this Document revitDocument, XYZ startPnt, XYZ endPnt, XYZ radianPnt)
        {
            Arc result = null;
            result = Arc.Create(startPnt, endPnt, radianPnt);
            return result;
        }
        /// <summary>
        /// Same three-point arc as the Document overload. The Application receiver only selects the
        /// overload and is not used.
        /// </summary>
        public static Arc CreatHYArc(this Autodesk.Revit.ApplicationServices.Application revitApp, XYZ startPnt, XYZ endPnt, XYZ radianPnt)
        {
            Arc result = null;
            result = Arc.Create(startPnt, endPnt, radianPnt);
            return result;
        }

        /// <summary>
        /// Draws in the document's active view, so the active view must accept detail curves, for
        /// example a plan or section, not a 3D view.
        /// </summary>
        public static DetailCurve CreatHYDetailCurve(this Document revDoc, Curve curve)
        {
            DetailCurve result = null;
            result = revDoc.Create.NewDetailCurve(revDoc.ActiveView, curve);
            return result;
        }

        public static DetailCurve CreatHYDetailCurve(this Document revDoc, View view, Curve curve)
        {
            DetailCurve result = null;
            result = revDoc.Create.NewDetailCurve(view, curve);
            return result;
        }
        /// <summary>
        /// Uses the active view's sketch plane. The curve must lie in that plane, and the view must
        /// have a sketch plane.
        /// </summary>
        public static ModelCurve CreatHYModelCurve(this Document revDoc, Curve curve)
        {
            ModelCurve result = null;
            result = revDoc.Create.NewModelCurve(curve, revDoc.ActiveView.SketchPlane);
            return result;
        }
        /// <summary>
        /// Builds its own sketch plane so that the line need not lie in the active view's plane.
        /// </summary>
        public static ModelLine CreatHYModelLine(this Document revDoc, XYZ sPnt, XYZ ePnt)
        {
            ModelLine modelLine = null;
            Line line = CreatHYLine(revDoc, sPnt, ePnt, true);

            // The sketch plane is vertical through sPnt and contains the line. A vertical line
            // uses an X normal.
            XYZ normal = line.Direction.CrossProduct(XYZ.BasisZ);
            // Worked case: direction (1,0,0) × Z gives normal (0,-1,0). A vertical direction
            // (0,0,1) gives a zero vector and falls back to X.
            if (normal.IsZeroLength())
                normal = new XYZ(1, 0, 0);
            // Normalising is needed because the cross product's length is the sine of the line's
            // angle to Z. A sloped direction (0.6,0,0.8) gives (0,-0.6,0), length 0.6.
            Plane plane = Plane.CreateByNormalAndOrigin(normal.Normalize(), sPnt);
            SketchPlane ScPlane = SketchPlane.Create(revDoc, plane);

            modelLine = revDoc.Create.NewModelCurve(line, ScPlane) as ModelLine;
            return modelLine;
        }

        /// <summary>
        /// Revit returns the ids of everything that was deleted, which includes dependent elements
        /// such as hosted instances, not just elem itself.
        /// </summary>
        public static ICollection<ElementId> DeleteElement(this Document revitDocument, Element elem)
        {
            ICollection<ElementId> result = new List<ElementId>();
            result = revitDocument.Delete(elem.Id);
            return result;
        }

        /// <summary>
        /// Height and offset are passed on unchanged, so they are in Revit's internal feet, not
        /// millimetres.
        /// </summary>
        public static Wall CreatHYWall(this Document revitDocument, Curve curve, WallType wallType, Autodesk.Revit.DB.Level level, double height, double offset, bool flip, bool structural)
        {
            Wall wall = null;
            wall = Autodesk.Revit.DB.Wall.Create(revitDocument, curve, wallType.Id, level.Id, height, offset, flip, structural);
            return wall;
        }

        /// <summary>
        /// Connects the new duct between two existing connectors. The system type is taken from
        /// those connectors.
        /// </summary>
        public static Duct CreateHYDuct(this Document document, Connector startConnector, Connector endConnector, DuctType ductType, ElementId levelId)
        {
            Duct result = null;
            result = Duct.Create(document, ductType.Id, levelId, startConnector, endConnector);
            return result;
        }

        /// <summary>
        /// Runs from an existing connector to a free end point.
        /// </summary>
        public static Duct CreateHYDuct(this Document document, XYZ endPoint, Connector startConnector, Autodesk.Revit.DB.Mechanical.DuctType ductType, ElementId levelId)
        {
            Duct result = null;
            result = Duct.Create(document, ductType.Id, levelId, startConnector, endPoint);
            return result;
        }

        /// <summary>
        /// Free-standing duct between two points. The system type has to be given explicitly
        /// because no connector supplies it.
        /// </summary>
        public static Duct CreateHYDuct(this Document document, XYZ startPoint, XYZ endPoint, ElementId systemTypeId, Autodesk.Revit.DB.Mechanical.DuctType ductType, ElementId levelId)
        {
            Duct result = null;
            result = Duct.Create(document, systemTypeId, ductType.Id, levelId, startPoint, endPoint);
            return result;
        }
        /// <summary>
        /// diameter is in millimetres. Revit stores lengths in feet, so the value is divided by
        /// 304.8; for example 100 mm becomes about 0.328 ft.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.Pipe CreatHYPipe(this Document revitDocument, Autodesk.Revit.DB.Plumbing.PipingSystemType pipingSystemType, PipeType pipeType, Autodesk.Revit.DB.Level level, XYZ start, XYZ end, double diameter)
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipe = null;
            pipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(revitDocument, pipingSystemType.Id, pipeType.Id, level.Id, start, end);
            Autodesk.Revit.DB.Parameter para = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            para.Set(diameter / 304.8);
            // Regenerating makes the new diameter visible to later reads of the pipe's geometry in
            // the same transaction.
            revitDocument.Regenerate();
            return pipe;
        }
        /// <summary>
        /// Connector-based pipe: the system comes from the connector. The diameter uses the same
        /// millimetre-to-feet conversion and regeneration as the overload above.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.Pipe CreatHYPipe(this Document revitDocument, PipeType pipeType, Level level, Connector conn, XYZ end, double diameter)
        {
            Autodesk.Revit.DB.Plumbing.Pipe pipe = null;
            pipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(revitDocument, pipeType.Id, level.Id, conn, end);
            Parameter para = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            para.Set(diameter / 304.8);
            revitDocument.Regenerate();
            return pipe;
        }

        /// <summary>
        /// Returns the first pipe in the document whose bottom elevation is exactly zero and whose
        /// system-type display text differs from the literal below. It returns null when no pipe
        /// matches.
        /// </summary>
        public static Autodesk.Revit.DB.Plumbing.Pipe CopyPipe(Document document)
        {
            ICollection<Element> elements = HYElementFilter.GetElementByClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe), document);
            Autodesk.Revit.DB.Plumbing.Pipe pipeRlt = null;
            foreach (Element c in elements)
            {
                if (c != null && c is Autodesk.Revit.DB.Plumbing.Pipe)
                {
                    // The test compares text, so only an exact 0.0 matches. A tiny value such as
                    // 1e-12 prints as "1E-12" and is skipped.
                    if (((Autodesk.Revit.DB.Plumbing.Pipe)c).get_Parameter(BuiltInParameter.PIPING_BOTTOM_ELEVATION).AsDouble().ToString() == "0")
                    {
                        if (((Autodesk.Revit.DB.Plumbing.Pipe)c).get_Parameter(BuiltInParameter.RBS_PIPE_SYSTEM_TYPE_PARAM).AsValueString() != "未定义")
                        {
                            pipeRlt = (Autodesk.Revit.DB.Plumbing.Pipe)c;
                            break;
                        }
                    }
                }
            }
            return pipeRlt;
        }
        #region 3d View
        /// <summary>
        /// Creates a new isometric view each time using the first 3D view family type found. The
        /// orientation is fixed in code: eye at the origin, up (0,1,1), forward (0,1,-1).
        /// </summary>
        public static View3D CreatHYView3D(this Document doc, XYZ viewDirection)//视图方向
        {
            View3D view3D = doc.ActiveView as View3D;
            XYZ eye = new XYZ(0, 0, 0);
            FilteredElementCollector viewFamilycollector = new FilteredElementCollector(doc);
            viewFamilycollector.OfClass(typeof(ViewFamilyType));
            // The anonymous pair only carries the cast. Because OfClass already limits the
            // collector to ViewFamilyType, the cast never yields null here.
            IEnumerable<ViewFamilyType> viewFamilys = viewFamilycollector.Select(elem => new { elem, type = elem as ViewFamilyType }).Where(a => a.type.ViewFamily == ViewFamily.ThreeDimensional).Select(a => a.type);
            ElementId defaultFamilyTypeId = null; ;
            if (viewFamilys.Count() > 0)
            {
                defaultFamilyTypeId = viewFamilys.First().Id;
            }
            // The view taken from ActiveView above is replaced here, so the method always returns
            // a newly created view.
            view3D = View3D.CreateIsometric(doc, defaultFamilyTypeId);

            if (view3D != null)
            {
                XYZ vector1 = new XYZ(0, 1, 1);
                XYZ vector2 = new XYZ(0, 1, -1);
                double asp1 = vector1.AngleTo(vector2);
                double degreesBetweins = new XYZ(0, 1, 1).AngleTo(new XYZ(0, 1, -1));
                // ViewOrientation3D requires up and forward to be perpendicular: (0,1,1)·(0,1,-1)
                // = 0 + 1 - 1 = 0.
                ViewOrientation3D vo = new ViewOrientation3D(eye, vector1, vector2);
                view3D.SetOrientation(vo);
            }

            return view3D;
        }

        /// <summary>
        /// Same creation steps as CreatHYView3D, but the caller supplies the eye position.
        /// </summary>
        public static View3D CreatHYSubView3D(this Document doc, XYZ viewDirection, XYZ eye)//视图方向
        {
            View3D view3D = doc.ActiveView as View3D;
            FilteredElementCollector viewFamilycollector = new FilteredElementCollector(doc);
            viewFamilycollector.OfClass(typeof(ViewFamilyType));
            IEnumerable<ViewFamilyType> viewFamilys = viewFamilycollector.Select(elem => new { elem, type = elem as ViewFamilyType }).Where(a => a.type.ViewFamily == ViewFamily.ThreeDimensional).Select(a => a.type);
            ElementId defaultFamilyTypeId = null; ;
            if (viewFamilys.Count() > 0)
            {
                defaultFamilyTypeId = viewFamilys.First().Id;
            }
            view3D = View3D.CreateIsometric(doc, defaultFamilyTypeId);

            if (view3D != null)
            {
                // The pair is perpendicular as required: (-1,1,√2)·(-1,1,-√2) = 1 + 1 - 2 = 0.
                XYZ vector1 = new XYZ(-1, 1, Math.Sqrt(2));
                XYZ vector2 = new XYZ(-1, 1, -Math.Sqrt(2));
                double asp1 = vector1.AngleTo(vector2);
                double degreesBetweins = new XYZ(0, 1, 1).AngleTo(new XYZ(0, 1, -1));
                ViewOrientation3D vo = new ViewOrientation3D(eye, vector1, vector2);
                view3D.SetOrientation(vo);
            }
            return view3D;
        }

        /// <summary>
        /// Same as CreatHYSubView3D with a different fixed up/forward pair.
        /// </summary>
        public static View3D CreatHYView3DSystem(this Document doc, XYZ viewDirection, XYZ eye)//视图方向
        {
            View3D view3D = doc.ActiveView as View3D;
            FilteredElementCollector viewFamilycollector = new FilteredElementCollector(doc);
            viewFamilycollector.OfClass(typeof(ViewFamilyType));
            IEnumerable<ViewFamilyType> viewFamilys = viewFamilycollector.Select(elem => new { elem, type = elem as ViewFamilyType }).Where(a => a.type.ViewFamily == ViewFamily.ThreeDimensional).Select(a => a.type);
            ElementId defaultFamilyTypeId = null; ;
            if (viewFamilys.Count() > 0)
            {
                defaultFamilyTypeId = viewFamilys.First().Id;
            }
            view3D = View3D.CreateIsometric(doc, defaultFamilyTypeId);

            if (view3D != null)
            {
                // Perpendicular check: (-1,1,2)·(-1,1,-1) = 1 + 1 - 2 = 0.
                XYZ vector1 = new XYZ(-1, 1, 2);
                XYZ vector2 = new XYZ(-1, 1, -1);
                double asp1 = vector1.AngleTo(vector2);
                double degreesBetweins = new XYZ(0, 1, 1).AngleTo(new XYZ(0, 1, -1));
                ViewOrientation3D vo = new ViewOrientation3D(eye, vector1, vector2);
                view3D.SetOrientation(vo);
            }
            return view3D;
        }

        /// <summary>
        /// Revit accepts this only for views that can hold a saved orientation, and it locks the
        /// view against orbiting.
        /// </summary>
        public static void HYSaveOrientationAndLock(this View3D view3D)
        {
            view3D.SaveOrientationAndLock();
        }

        /// <summary>
        /// The box replaces any existing section box in the view. Its Transform places it in model
        /// space.
        /// </summary>
        public static void SetHYSectionBox(this View3D view3D, BoundingBoxXYZ boundingBox)
        {
            view3D.SetSectionBox(boundingBox);
        }
        #endregion 三维视图
        /// <summary>
        /// With bound false the second point is read as a direction, not an end point.
        /// Line.CreateBound throws when the two points are closer than Revit's short-curve
        /// tolerance.
        /// </summary>
        public static Line CreatHYLine(this Document doc, XYZ point, XYZ endOrDirection, bool bound = true)
        {
            Line result = null;
            if (bound)
            {
                result = Line.CreateBound(point, endOrDirection);
            }
            else
            {
                result = Line.CreateUnbound(point, endOrDirection);
            }

            return result;
        }

        /// <summary>
        /// Same as the Document overload. The Application receiver only selects the overload.
        /// </summary>
        public static Line CreatHYLine(this Autodesk.Revit.ApplicationServices.Application revitApp, XYZ point, XYZ endOrDirection, bool bound)
        {
            Line result = null;
            if (bound)
            {
                result = Line.CreateBound(point, endOrDirection);
            }
            else
            {
                result = Line.CreateUnbound(point, endOrDirection);
            }

            return result;
        }

        /// <summary>
        /// index 0 is the start and 1 is the end of the curve. Other values make Revit throw.
        /// </summary>
        public static XYZ GetHYEndPoint(this Curve curve, int index)
        {
            XYZ result = new XYZ(0, 0, 0);
            result = curve.GetEndPoint(index);
            return result;
        }

        public static double GetHYEndParameter(this Curve curve, int index)
        {
            double result = 0;
            result = curve.GetEndParameter(index);
            return result;
        }

        public static Reference GetHYEndPointReference(this Curve curve, int index)
        {
            Reference reference = null;
            reference = curve.GetEndPointReference(index);
            return reference;
        }
        public static SketchPlane CreatHYSketchPlane(this Document doc, Plane plane)
        {
            SketchPlane result = null;
            result = SketchPlane.Create(doc, plane);
            return result;
        }

        /// <summary>
        /// One settings object holding only fill and line colour is applied to every id. Each
        /// element gets that whole object, so its other per-element overrides are set back to
        /// unset.
        /// </summary>
        public static void SetHYProjColorOverrideByElement(this View view, ICollection<ElementId> ids, Color color)
        {
            OverrideGraphicSettings ogs = new OverrideGraphicSettings();
            ogs.SetProjectionFillColor(color);
            ogs.SetProjectionLineColor(color);
            foreach (ElementId id in ids)
            {
                view.SetElementOverrides(id, ogs);
            }
        }

        /// <summary>
        /// FilledRegionType.Color is the colour of the region's foreground pattern.
        /// </summary>
        public static Color GetFilledRegionTypeColor(FilledRegionType frtCur)
        {
            Color result = null;
            result = frtCur.Color;
            return result;
        }

        /// <summary>
        /// The passed id is stored as the cut fill pattern, so it must be the id of a fill pattern
        /// element.
        /// </summary>
        public static OverrideGraphicSettings SetOverrideGraphicSettings(Color color, ElementId linePatternId)
        {
            OverrideGraphicSettings ogs = new OverrideGraphicSettings();
            ogs.SetCutFillColor(color);
            ogs.SetProjectionFillColor(color);
            ogs.SetCutFillPatternId(linePatternId);
            return ogs;
        }

        /// <summary>
        /// Splits SavedInVersion on single spaces, one array entry per token. Two spaces in a row
        /// give an empty entry.
        /// </summary>
        public static string[] GetBasicFileInfoVersionNumber(BasicFileInfo fileInfo)
        {
            string[] savedInVersionStrings = null;
            savedInVersionStrings = fileInfo.SavedInVersion.Split(' ');

            return savedInVersionStrings;
        }
        /// <summary>
        /// The given rules replace the filter's existing rules; they are not merged with them.
        /// </summary>
        public static ParameterFilterElement SetParameterFilterElement(ParameterFilterElement parameterFilterElement, List<FilterRule> ruleList)
        {
            parameterFilterElement.SetRules(ruleList);
            return parameterFilterElement;
        }

        #region 族操作区
        /// <summary>
        /// angle is in radians and turns about the axis line. The axis must be a bound line.
        /// </summary>
        public static void HYRotateElements(this Document doc, ICollection<ElementId> elementsToRotate, Line axis, double angle)
        {
            ElementTransformUtils.RotateElements(doc, elementsToRotate, axis, angle);
        }
        /// <summary>
        /// Acts on the active view with no CanCategoryBeHidden check, so a category that cannot be
        /// hidden makes Revit throw.
        /// </summary>
        public static void SetHYVisibility(this Document doc, Category cate, bool bVisible)
        {
            doc.ActiveView.SetCategoryHidden(cate.Id, !bVisible);
        }
        /// <summary>
        /// Returns the inverse of the hidden flag. A category the view never hides reads as
        /// visible.
        /// </summary>
        public static bool GetHYVisibility(this Document doc, Category cate)
        {
            bool bReault = false;
            bReault = !doc.ActiveView.GetCategoryHidden(cate.Id);
            return bReault;
        }
        /// <summary>
        /// Same as the Document overload but for an explicit view, again without the hideable check
        /// that HYSetVisibility makes.
        /// </summary>
        public static void SetHYVisibility(this View view, Category category, bool visible)
        {
            view.SetCategoryHidden(category.Id, !visible);
        }
        public static bool GetHYVisibility(this View view, Category category)
        {
            bool bReault = false;
            bReault = !view.GetCategoryHidden(category.Id);
            return bReault;
        }
        /// <summary>
        /// Revit line weights are integers from 1 to 16; values outside that range are rejected.
        /// </summary>
        public static void SetHYProjLineWeightOverrideByElement(this View view, ICollection<ElementId> ids, int weight)//int weight
        {
            OverrideGraphicSettings ogs = new OverrideGraphicSettings();
            ogs.SetProjectionLineWeight(weight);
            foreach (ElementId id in ids)
            {
                view.SetElementOverrides(id, ogs);
            }
        }

        /// <summary>
        /// The pattern element's id is applied to projection lines of every listed element.
        /// </summary>
        public static void SetHYProjLinePatternOverrideByElement(this View view, ICollection<ElementId> ids, LinePatternElement linePattern)
        {
            OverrideGraphicSettings ogs = new OverrideGraphicSettings();
            ogs.SetProjectionLinePatternId(linePattern.Id);
            foreach (ElementId id in ids)
            {
                view.SetElementOverrides(id, ogs);
            }
        }

        ///<summary>Create a default energy analysis detail model.</summary>
        public static bool EnergyAnalysis(this Document doc)
        {
            // An energy analysis model is built only when the document has at least one MEP space
            // element. The method returns false otherwise.
            List<Element> listHys = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_MEPSpaces);
            if (listHys.Count > 0)
            {
                // The final tier is requested. The created model is not kept or returned; only its
                // creation in the document matters to callers.
                EnergyAnalysisDetailModelOptions options = new EnergyAnalysisDetailModelOptions();
                options.Tier = EnergyAnalysisDetailModelTier.Final;
                EnergyAnalysisDetailModel model = EnergyAnalysisDetailModel.Create(doc, options);
                return true;
            }
            else return false;
        }
        #endregion 族操作区
        /// <summary>
        /// 从Temmplate文档中复制文字类型到指定文档中
        /// 如果名称相对，就不复制
        /// </summary>
        /// <param name="document"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static TextNoteType GetTextNoteTypeByName(Document document, string name)
        {
            /*
             * 1.检查文档中有没有对应名称的文字类型
             * 2.如果没有，从Template中复制
             */
            TextNoteType result = null;
            // Looks for an exact, case-sensitive name match among the document's text types before
            // copying anything. This way a type copied on an earlier call is reused.
            IList<Element> textNoteTypes = new FilteredElementCollector(document).OfClass(typeof(TextNoteType)).ToElements();
            foreach (TextNoteType element in textNoteTypes)
            {
                if (element.Name.Equals(name))
                {
                    result = element;
                    break;
                }
            }

            // CopyTypeFromTemplate opens a sub-transaction, so this fallback needs a transaction
            // to be open on the document.
            if (result == null)
            {
                result = CopyTypeFromTemplate(document, typeof(TextNoteType), name, "") as TextNoteType;
            }

            return result;
        }
        /// <summary>
        /// Copies a named element of targetType (and, when strMark is not blank, a named element
        /// type) from a template project file into doc. It returns the first copied element, or
        /// null.
        /// </summary>
        private static Element CopyTypeFromTemplate(Document doc, Type targetType, string strLabel, string strMark)
        {
            Element elmResult = null;
            string docFilePathName = "";
            //获取当前使用的族样板的  Revit版本号
            string strRevitVersionNumber = RevitVersion.GetVersionNumber(doc);
            //--- 打开族样板文件
            docFilePathName = System.IO.Path.Combine(WelviVio.LIB.Product.FamilyLocation, strRevitVersionNumber, "Template", "HYBIMSpace给排水样板.rte");
            // The template path is built from the product location, the document's Revit version
            // number and a fixed folder and file name.
            Document docBaseFile = null;
            // A missing template file returns null before anything is opened.
            if (!File.Exists(docFilePathName))
            {
                return null;
            }
            // The template is opened as a separate document and closed at the end. While the
            // method runs it holds both documents.
            docBaseFile = doc.Application.OpenDocumentFile(docFilePathName);
            //--- 收集目标文件中的对应对象
            Element symbBase = null;
            // The element chosen is the first one of targetType whose Name equals strLabel
            // exactly.
            FilteredElementCollector docSymbCollector = new FilteredElementCollector(docBaseFile);
            ICollection<Element> docSymbList = docSymbCollector.OfClass(targetType).ToElements();
            foreach (Element c in docSymbList)
            {
                if (c.Name == strLabel)
                {
                    symbBase = c;
                    break;
                }
            }
            /*
             * 标记搜索
             */
            Element symbMarkBase = null;
            // The mark search runs only when strMark is not blank. It looks at every ElementType
            // in the template, not just targetType.
            if (strMark.Trim() != "")
            {
                FilteredElementCollector docMarkSymbCollector = new FilteredElementCollector(docBaseFile);
                ICollection<Element> docMarkSymbList = docMarkSymbCollector.OfClass(typeof(Autodesk.Revit.DB.ElementType)).ToElements();
                foreach (Element c in docMarkSymbList)
                {
                    if (c.Name == strMark)
                    {
                        symbMarkBase = c;
                        break;
                    }
                }
            }
            // Nothing to copy: returns before any transaction is started. Note that this return
            // skips the Close call below.
            if (symbBase == null && symbMarkBase == null)
            {
                /*
                 * 不符合条件
                 */
                return null;
            }

            // When a mark type was found, both the base element and the mark type are copied. The
            // result is still the copy of the base element.
            if (symbMarkBase != null)
            {
                List<ElementId> symIdArrayAttached = new List<ElementId>();
                symIdArrayAttached.Add(symbBase.Id);
                List<ElementId> symIdArrayAttached2 = new List<ElementId>();
                symIdArrayAttached2.Add(symbMarkBase.Id);
                // A SubTransaction can only start inside a Transaction that is already open on
                // doc, so callers must have one running.
                SubTransaction subtran = new SubTransaction(doc);
                subtran.Start();
                try
                {
                    // Copying a type brings along the elements it depends on, so the pasted
                    // collection can hold more than one id. The base element's copy is taken as
                    // the first entry.
                    ICollection<ElementId> symIdColPasted = ElementTransformUtils.CopyElements(docBaseFile, symIdArrayAttached, doc, Transform.Identity, new CopyPasteOptions());
                    ElementTransformUtils.CopyElements(docBaseFile, symIdArrayAttached2, doc, Transform.Identity, new CopyPasteOptions());
                    subtran.Commit();
                    // The commit happens before the lookup, so GetElement sees the pasted element.
                    if (symIdColPasted.Count > 0)
                    {
                        elmResult = doc.GetElement(symIdColPasted.ElementAt(0));
                    }
                }
                catch
                {
                    // Any failure in copying rolls back only this sub-transaction and leaves
                    // elmResult null. The outer transaction stays open.
                    subtran.RollBack();
                }
            }
            else
            {
                // Same copy without a mark type: only the base element is copied.
                List<ElementId> symIdArray = new List<ElementId>();
                symIdArray.Add(symbBase.Id);
                /*
                 * 没有目标元素的话，创建一个
                 */
                SubTransaction subtran = new SubTransaction(doc);
                subtran.Start();
                try
                {
                    // As in the branch above, the first pasted id is returned as the result.
                    ICollection<ElementId> symIdColPasted = ElementTransformUtils.CopyElements(docBaseFile, symIdArray, doc, Transform.Identity, new CopyPasteOptions());
                    subtran.Commit();
                    if (symIdColPasted.Count > 0)
                    {
                        elmResult = doc.GetElement(symIdColPasted.ElementAt(0));
                    }
                }
                catch
                {
                    subtran.RollBack();
                }
            }

            /*
             * 复制后关闭文档
             */
            docBaseFile.Close();

            // Null when the template is missing, no matching element exists, or the copy failed.
            return elmResult;
        }
        /// <summary>
        /// Creates a text note at the view origin, then moves it to origin. The rotation is the
        /// angle from the view's right direction to baseVec, measured about the view direction.
        /// </summary>
        public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText)
        {
            TextNote textNote = null;
            TextNoteType tnt = null;
            // Tries the named text type first (found or copied from the template). If that fails
            // it takes the first text type in the document.
            tnt = GetTextNoteTypeByName(doc, "HY_仿宋_3.0mm");
            if (tnt == null)
            {
                tnt = GetFirsTextNoteType(doc);
            }
            XYZ viewFirstBase = view.RightDirection;
            XYZ viewZBase = view.ViewDirection;
            // AngleOnPlaneTo gives 0 to 2π about the view normal. For example, a baseVec equal to
            // view.RightDirection gives 0, and the view's up direction gives π/2.
            double asp = viewFirstBase.AngleOnPlaneTo(baseVec, viewZBase);
            TextNoteOptions tnOption = new TextNoteOptions();
            tnOption.Rotation = asp;
            // Left is tested first, so flags that contain both left and right bits give Left
            // alignment. Center is used only when neither bit is set.
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            // Throws if GetFirsTextNoteType also found nothing, because tnt is null then.
            tnOption.TypeId = tnt.Id;

            // The note is created at view.Origin and moved afterwards. The final position is
            // origin whatever point was used for creation.
            textNote = TextNote.Create(doc, view.Id, view.Origin, lineWidth, strText, tnOption);

            // The move vector is the difference from the creation point. For example, view origin
            // (0,0,0) and origin (5,2,0) moves the note by (5,2,0).
            XYZ distance = origin - view.Origin;
            ElementTransformUtils.MoveElement(doc, textNote.Id, distance);
            return textNote;
        }
        /// <summary>
        /// Same as the overload above but without a line width, so Revit sizes the note to fit the
        /// text.
        /// </summary>
        public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, TextAlignFlags textAlign, string strText)
        {
            TextNote textNote = null;
            TextNoteType tnt = null;
            tnt = GetTextNoteTypeByName(doc, "HY_仿宋_3.0mm");
            if (tnt == null)
            {
                tnt = GetFirsTextNoteType(doc);
            }
            XYZ viewFirstBase = view.RightDirection;
            XYZ viewZBase = view.ViewDirection;
            double asp = viewFirstBase.AngleOnPlaneTo(baseVec, viewZBase);
            TextNoteOptions tnOption = new TextNoteOptions();
            tnOption.Rotation = asp;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            tnOption.TypeId = tnt.Id;

            textNote = TextNote.Create(doc, view.Id, view.Origin, strText, tnOption);
            XYZ distance = origin - view.Origin;
            ElementTransformUtils.MoveElement(doc, textNote.Id, distance);
            return textNote;
        }
        /// <summary>
        /// Uses the caller's text type as given, with no lookup. The rotation is measured from the
        /// model X axis about Z instead of the view's own axes.
        /// </summary>
        public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText, TextNoteType tnt)
        {
            TextNote textNote = null;
            // For example, baseVec (0,1,0) gives π/2. This matches the view only in plan-like
            // views whose right direction is X.
            double asp = XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ);
            TextNoteOptions tnOption = new TextNoteOptions();
            tnOption.Rotation = asp;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            tnOption.TypeId = tnt.Id;
            // A zero width means "no fixed width": the overload without width is used, and Revit
            // sizes the note to its text.
            if (lineWidth == 0)
            {
                textNote = TextNote.Create(doc, view.Id, view.Origin, strText, tnOption);
            }
            else
            {
                textNote = TextNote.Create(doc, view.Id, view.Origin, lineWidth, strText, tnOption);
            }
            ElementTransformUtils.MoveElement(doc, textNote.Id, origin - view.Origin);
            return textNote;

        }
        /// <summary>
        /// Returns the first text type the collector yields. Collector order is not defined by
        /// name, so "first" is whatever Revit returns. Null when the document has none.
        /// </summary>
        public static TextNoteType GetFirsTextNoteType(Document doc)
        {
            TextNoteType tnt = null;
            //--- 收集目标文件中的对应对象
            FilteredElementCollector docSymbCollector = new FilteredElementCollector(doc);
            docSymbCollector.OfClass(typeof(TextNoteType));
            FilteredElementIterator symbItor = docSymbCollector.GetElementIterator();
            symbItor.Reset();
            while (symbItor.MoveNext())
            {
                TextNoteType type = symbItor.Current as TextNoteType;
                if (type != null)
                {
                    tnt = type;
                    break;
                }
            }
            return tnt;
        }
        /// <summary>
        /// Same lookup, rotation and placement as the named-type overload, but the width is set
        /// afterwards in millimetres.
        /// </summary>
        public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText, double width)
        {
            TextNote textNote = null;
            TextNoteType tnt = null;
            tnt = GetTextNoteTypeByName(doc, "HY_仿宋_3.0mm");
            if (tnt == null)
            {
                tnt = GetFirsTextNoteType(doc);
            }

            double asp = XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ);
            TextNoteOptions tnOption = new TextNoteOptions();
            tnOption.Rotation = asp;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            tnOption.TypeId = tnt.Id;

            textNote = TextNote.Create(doc, view.Id, view.Origin, lineWidth, strText, tnOption);
            ElementTransformUtils.MoveElement(doc, textNote.Id, origin - view.Origin);
            // The width in millimetres is divided by 304.8 into feet. For example, 60 mm becomes
            // about 0.197 ft, and it overrides the lineWidth used at creation.
            textNote.Width = width / 304.8;
            return textNote;
        }

        /// <summary>
        /// Finds or creates a text type named from height and font, then writes size, width factor,
        /// font and fixed background and leader-weight values into it. The parameters are set even
        /// on a type that already existed.
        /// </summary>
        public static TextNoteType GetTextNoteType(this Document document, double textHeight, double widthFactor, string fontName)
        {
            // "F2" always prints two decimals. For example, height 3.5 and font "Arial" give the
            // name "3.50 mm Arial", so 3.5 and 3.50 map to the same type.
            string element_name = textHeight.ToString("F2") + " mm " + fontName; //Text height (mm) and font name
            TextNoteType textNoteType = null;

            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);
            filteredElementCollector.OfClass(typeof(TextNoteType));
            FilteredElementIterator iterator = filteredElementCollector.GetElementIterator();
            iterator.Reset();
            TextNoteType sourceTextNoteType = null;
            // The loop also remembers the last text type seen before a match or the end. That type
            // is the source to duplicate when no name matches.
            while (iterator.MoveNext())
            {
                TextNoteType currentTextNoteType = iterator.Current as TextNoteType;
                if (currentTextNoteType != null)
                {
                    sourceTextNoteType = currentTextNoteType;
                }
                if (currentTextNoteType.Name == element_name)
                {
                    textNoteType = currentTextNoteType;
                    break;
                }
            }

            // Duplicate creates the new type under element_name with the source type's settings.
            // They are overwritten below.
            if (textNoteType == null && sourceTextNoteType != null)
            {
                textNoteType = sourceTextNoteType.Duplicate(element_name) as TextNoteType;
            }
            if (textNoteType == null)
            {
                return null;
            }
            // textHeight is in millimetres and is converted to feet for TEXT_SIZE. For example,
            // 3.5 mm gives about 0.0115 ft.
            textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(textHeight / 304.8);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(widthFactor);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(0);
            textNoteType.get_Parameter(BuiltInParameter.LEADER_LINE_WEIGHT).Set(1);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set(fontName);
            return textNoteType;
        }

        /// <summary>
        /// Same placement as the other GetTextNode overloads, then adds one leader. Here the text
        /// type is always the first one found, not the named type.
        /// </summary>
        public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, TextNoteLeaderTypes leaderType, TextNoteLeaderStyles leaderStyle, XYZ leaderEnd, XYZ leaderElbow, string strText)
        {
            TextNote textNote = null;
            TextNoteType tnt = null;
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfClass(typeof(TextNoteType));
            FilteredElementIterator symbItor = fec.GetElementIterator();
            symbItor.Reset();
            while (symbItor.MoveNext())
            {
                TextNoteType type = symbItor.Current as TextNoteType;
                if (type != null)
                {
                    tnt = type;
                    break;
                }
            }

            double asp = XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ);
            TextNoteOptions tnOption = new TextNoteOptions();
            tnOption.Rotation = asp;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            tnOption.TypeId = tnt.Id;

            textNote = TextNote.Create(doc, view.Id, view.Origin, lineWidth, strText, tnOption);
            ElementTransformUtils.MoveElement(doc, textNote.Id, origin - view.Origin);

            // The leader's elbow and end are set after the note is moved to origin. leaderEnd and
            // leaderElbow are therefore absolute model points, not offsets.
            Leader leader = textNote.AddLeader(leaderType);
            leader.Elbow = leaderElbow;
            leader.End = leaderEnd;

            return textNote;
        }

        /// <summary>
        /// Breaks strText into lines of iWrappingWordCount characters by inserting CR/LF pairs,
        /// then creates the note directly at origin with the first text type found.
        /// </summary>
        public static TextNote CreateTextNoteAutoWrapping(this Document doc, View view, XYZ origin, XYZ vtBase, XYZ vtUp, TextAlignFlags textAlign, string strText, int iWrappingWordCount)
        {
            TextNote textNote = null;
            //TextType类文本注释

            int wrapCount = strText.Length / iWrappingWordCount;
            // wrapCount is the integer quotient. For example, 10 characters with a count of 4
            // gives 2 breaks, and 3 characters give none.
            for (int i = 0; i < wrapCount; i++)
            {
                // Each earlier insertion adds 2 characters, so the offset grows by i*2. For
                // "abcdefghij" with count 4: insert at 4 gives "abcd\r\nefghij", then at 10 gives
                // "abcd\r\nefgh\r\nij". A length that is an exact multiple ends with a trailing
                // break.
                strText = strText.Insert((i + 1) * iWrappingWordCount + i * 2, "\r\n");
            }

            TextNoteType tnt = null;

            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfClass(typeof(TextNoteType));
            FilteredElementIterator symbItor = fec.GetElementIterator();
            symbItor.Reset();
            while (symbItor.MoveNext())
            {
                TextNoteType type = symbItor.Current as TextNoteType;
                if (type != null)
                {
                    tnt = type;
                    break;
                }
            }

            double asp = XYZ.BasisX.AngleOnPlaneTo(vtBase, XYZ.BasisZ);
            TextNoteOptions tnOption = new TextNoteOptions();
            tnOption.Rotation = asp;
            if ((textAlign & TextAlignFlags.TEF_ALIGN_LEFT) == TextAlignFlags.TEF_ALIGN_LEFT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Left;
            }
            else if ((textAlign & TextAlignFlags.TEF_ALIGN_RIGHT) == TextAlignFlags.TEF_ALIGN_RIGHT)
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Right;
            }
            else
            {
                tnOption.HorizontalAlignment = HorizontalTextAlignment.Center;
            }
            tnOption.TypeId = tnt.Id;

            // Unlike the GetTextNode overloads, the note is created at origin itself, so no move
            // follows.
            textNote = TextNote.Create(doc, view.Id, origin, strText, tnOption);
            return textNote;
        }

        /// <summary>
        /// 排水点标注类型尺寸
        /// </summary>
        /// <returns></returns>
        public static List<double> GetFloorPipeMarkSizes()
        {
            // Fixed list of five sizes in a set order. Callers read them by position, so the order
            // must be kept.
            List<double> list = new List<double>();
            list.Add(1000);
            list.Add(200);
            list.Add(820);
            list.Add(500);
            list.Add(15);
            return list;
        }
        /// <summary>
        /// 根据图片族实例得到族实例中的图片
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elemImg"></param>
        /// <returns></returns>
        public static Bitmap GetImageFromRevit(Document doc, Element elemImg)
        {
            // Null arguments return null before any lookup.
            if (elemImg == null || doc == null)
            {
                return null;
            }
            Bitmap bitmap = null;
            // The image is read from the element's type, not the instance, so every instance of
            // that ImageType returns the same bitmap.
            ImageType imgType = doc.GetElementById(elemImg.GetTypeId()) as ImageType;
            bitmap = imgType.GetImage();

            return bitmap;
        }

        #region 墙结构
        /// <summary>
        /// 返回此层叠墙的所有成员墙的id。该方法只能由层叠墙调用
        /// </summary>
        /// <param name="wall"></param>
        /// <returns></returns>
        public static IList<ElementId> GetStackedWallMemberIds(this Wall wall)
        {
            // A null wall returns null.
            IList<ElementId> result = null;
            if (wall == null)
            {
                return null;
            }
            // This calls Revit's own instance method; C# prefers instance methods over extension
            // methods, so this does not recurse.
            result = wall.GetStackedWallMemberIds();
            return result;
        }
        #endregion 墙结构

        #region 获取与创建模型
        /// <summary>
        /// 通过引用获取元素（可以是链接文档中的元素）
        /// </summary>
        /// <param name="document"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        public static Element GetElementByRef(this UIDocument uiDoc,Reference reference)
        {
            // A null UIDocument or document gives null. Otherwise it resolves through the Document
            // overload, which handles linked references.
            if (uiDoc == null || uiDoc.Document == null) return null;
            else
                return GetElementByRef(uiDoc.Document, reference);
        }
        /// <summary>
        /// Passes through to the Document overload; uiDoc must not be null.
        /// </summary>
        public static Element GetElementById(this UIDocument uiDoc, ElementId id)
        {
            return GetElementById(uiDoc.Document, id);
        }
        /// <summary>
        /// 在两点之间创建模型线
        /// </summary>
        /// <param name="document"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static ModelLine CreateModelLine(this Document document, XYZ p1, XYZ p2)
        {
            // A Z difference over 0.01 ft picks a vertical plane with X normal. Otherwise it picks
            // a horizontal plane. For example, (0,0,0) to (3,0,0.005) stays horizontal, and the
            // plane passes through p1.
            XYZ normal = Math.Abs(p1.Z - p2.Z) > 0.01 ? new XYZ(1, 0, 0) : new XYZ(0, 0, 1);
            Plane plane = Plane.CreateByNormalAndOrigin(normal, p1);
            SketchPlane sketchPlane = SketchPlane.Create(document, plane);
            Line line = Line.CreateBound(p1, p2);
            return document.Create.NewModelCurve(line, sketchPlane) as ModelLine;
        }

        /// <summary>
        /// 后面的两个方法参考自C4R，用来创建边界框的样子
        /// 该方法用来在建筑模型中创建边界框
        /// 如何参考来源：https://forums.autodesk.com/t5/revit-api-forum/creating-modelline-with-c-in-revit-2015/td-p/6275236
        /// </summary>
        /// <param name="document"></param>
        /// <param name="outLine"></param>
        public static void CreateModelLineBox(this Document document, Outline outLine)
        {
            // The outline's minimum and maximum points are the opposite corners of the box drawn
            // by the overload below.
            XYZ p1 = outLine.MinimumPoint;
            XYZ p2 = outLine.MaximumPoint;
            CreateModelLineBox(document, p1, p2);
        }
        /// <summary>
        /// 使用两个角创建边界框变成12条ModelCurve
        /// </summary>
        /// <param name="document"></param>
        /// <param name="bottomLeft"></param>
        /// <param name="topRight"></param>
        public static void CreateModelLineBox(this Document document, XYZ bottomLeft, XYZ topRight)
        {
            // Points 0-3 are the bottom face and 4-7 the top face, both in loop order. Index i and
            // i+4 are vertically above each other. The twelve calls below draw the two loops and
            // the four vertical edges.
            XYZ[] points = bottomLeft.GetBoxPoints(topRight);
            // Opens its own Transaction, so it must not be called while another transaction is
            // open on the document.
            using (Transaction trans = new Transaction(document, "CreateModelLineBox"))
            {
                trans.Start();
                document.CreateModelLine(points[0], points[1]); // A - B  
                document.CreateModelLine(points[1], points[2]); // B - G  
                document.CreateModelLine(points[2], points[3]); // G - C  
                document.CreateModelLine(points[3], points[0]); // C - A  
                document.CreateModelLine(points[4], points[5]); // D - E  
                document.CreateModelLine(points[5], points[6]); // E - H  
                document.CreateModelLine(points[6], points[7]); // H - F  
                document.CreateModelLine(points[7], points[4]); // F - D  
                document.CreateModelLine(points[0], points[4]); // A - D  
                document.CreateModelLine(points[1], points[5]); // B - E  
                document.CreateModelLine(points[2], points[6]); // G - H  
                document.CreateModelLine(points[3], points[7]); // C - F  
                trans.Commit();
            }
        }
        #endregion 获取与创建模型

        #region 查找元素
        /// <summary>
        /// 通过类型寻找元素，给了一个什么范围查找
        /// 查找类型=GetElements<Line>(this Document document);
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="document"></param>
        /// <returns></returns>
        public static IEnumerable<T> GetElements<T>(this Document document) where T : Element
        {
            // Every element of class T in the document, with no view or category filter. OfClass
            // only accepts types that Revit can filter by class.
            return new FilteredElementCollector(document).OfClass(typeof(T)).ToElements().Cast<T>();
        }

        /// <summary>
        /// 通过类型，和搜寻点和搜寻范围得到整个模型搜寻范围内元素
        /// 注意：搜寻范围是个正方体，搜寻点是其中心点
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="document"></param>
        /// <param name="searchPoint"></param>
        /// <param name="searchBoxLength"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetElements<T>(this Document document, XYZ searchPoint, double searchBoxLength) where T : Element
        {
            // Builds a cube centred on searchPoint. For example, point (10,0,0) with length 4
            // gives the outline (8,-2,-2) to (12,2,2).
            double halfBoxLength = searchBoxLength / 2;
            XYZ bottomLeft = new XYZ(searchPoint.X - halfBoxLength, searchPoint.Y - halfBoxLength, searchPoint.Z - halfBoxLength);
            XYZ topRight = new XYZ(searchPoint.X + halfBoxLength, searchPoint.Y + halfBoxLength, searchPoint.Z + halfBoxLength);
            Outline outline = new Outline(bottomLeft, topRight);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);

            // The filter tests bounding boxes, so an element counts when its box touches the cube
            // even if its geometry does not.
            return new FilteredElementCollector(document).OfClass(typeof(T)).WherePasses(filter).ToElements();
        }
        /// <summary>
        /// Same cube search as the generic overload but across all element classes.
        /// </summary>
        public static IEnumerable<Element> GetElements(this Document document, XYZ searchPoint, double searchBoxLength)
        {
            double halfBoxLength = searchBoxLength / 2;
            XYZ bottomLeft = new XYZ(searchPoint.X - halfBoxLength, searchPoint.Y - halfBoxLength, searchPoint.Z - halfBoxLength);
            XYZ topRight = new XYZ(searchPoint.X + halfBoxLength, searchPoint.Y + halfBoxLength, searchPoint.Z + halfBoxLength);
            Outline outline = new Outline(bottomLeft, topRight);
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);

            return new FilteredElementCollector(document).WherePasses(filter).ToElements();
        }

        /// <summary>
        /// 返回模型中是否有链接文档。
        /// </summary>
        /// <param name="document"></param>
        /// <returns>true if the given document has one or more link documents.</returns>
        public static bool HasLinkDocuments(this Document document)
        {
            // Any RevitLinkInstance counts, whether or not its linked document is loaded.
            IEnumerable<RevitLinkInstance> linkInstances = document.GetElements<RevitLinkInstance>();
            return linkInstances != null && linkInstances.Any();
        }
        /// <summary>
        /// 返回模型中所有链接文档
        /// </summary>
        /// <param name="document"></param>
        /// <returns>the link documents of the given document, null if there is no link document.</returns>
        public static IEnumerable<Document> GetLinkDocuments(this Document document)
        {
            // Returns null, not an empty sequence, when there are no link instances. An unloaded
            // link contributes a null entry.
            IEnumerable<RevitLinkInstance> linkInstances = document.GetElements<RevitLinkInstance>();
            return linkInstances != null && linkInstances.Any() ? linkInstances.Select(ins => ins.GetLinkDocument()) : null;
        }
        /// <summary>
        /// 通过Id在链接模型中查找对应元素
        /// 注意elementId是在链接文档中的
        /// </summary>
        /// <param name="document"></param>
        /// <param name="elementIdInLinkDocument"></param>
        /// <returns>the link document who contains the specified element.</returns>
        public static Document GetLinkDocument(this Document document, ElementId elementIdInLinkDocument)
        {
            // Returns the first loaded link document that contains the id. Ids are local to each
            // document, so the same number can also exist in another link.
            IEnumerable<Document> linkDocuments = document.GetLinkDocuments();
            return linkDocuments == null ? null : linkDocuments.FirstOrDefault(doc => doc != null && doc.Contains(elementIdInLinkDocument));
        }

        /// <summary>
        /// 检查所有链接报告到文档中是否有由id表示的元素
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elementId"></param>
        /// <returns></returns>
        public static bool Contains(this Document doc, ElementId elementId)
        {
            // True when the id resolves to an element in this document. It does not search linked
            // documents.
            return doc.GetElementById(elementId) != null;
        }

        /// <summary>
        /// 根据引用识别Revit中的实体
        /// </summary>
        /// <param name="document"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        public static Element GetElementByRef(this Document document, Reference reference)
        {
            // A null document or reference returns null.
            if (document == null || reference == null) return null;
            else
            {
                ElementId linkElemId = reference.LinkedElementId;
                // An invalid LinkedElementId means the reference points to an element of this
                // document itself.
                if (linkElemId == ElementId.InvalidElementId)
                {
                    return document.GetElementById(reference.ElementId);
                }
                else
                {
                    // The link document is taken from the link instance that the reference points
                    // to.
                    RevitLinkInstance linkInstance = document.GetElementById(reference.ElementId) as RevitLinkInstance;
                    Document linkDoc = linkInstance == null ? null : linkInstance.GetLinkDocument();
                    // Returns null when the link instance is missing or its document is not
                    // loaded.
                    return linkDoc == null ? null : linkDoc.GetElementById(linkElemId);
                }
            }
        }
        #endregion 查找元素

        #region 添加模型
        /// <summary>
        /// 使用两个角得到边界框的8个角
        /// </summary>
        /// <param name="bottomLeft"></param>
        /// <param name="topRight"></param>
        /// <returns></returns>
        public static XYZ[] GetBoxPoints(this XYZ bottomLeft, XYZ topRight)
        {
            // Corner order: min, (minX,maxY,minZ), (maxX,maxY,minZ), (maxX,minY,minZ), then the
            // same four at maxZ. Index 6 is topRight itself. CreateModelLineBox relies on this
            // order.
            XYZ p1 = bottomLeft;
            XYZ p2 = topRight;
            return new XYZ[] { p1, new XYZ(p1.X, p2.Y, p1.Z), new XYZ(p2.X, p2.Y, p1.Z), new XYZ(p2.X, p1.Y, p1.Z),
                new XYZ(p1.X, p1.Y, p2.Z), new XYZ(p1.X, p2.Y, p2.Z), p2, new XYZ(p2.X, p1.Y, p2.Z) };
        }
        #endregion 添加模型

        #region 族信息获取

        /// <summary>
        /// 创建轴网
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="curves"></param>
        /// <returns></returns>  
        public static ElementSet GetNewGrids(this Document doc, CurveArray curves)
        {
            // Creates one grid per curve and stretches each to span all levels. The returned set
            // keeps them in curve order.
            ElementSet elements = new ElementSet();

            foreach (Curve curve in curves)
            {
                Grid grid = null;
                // Anything that is not a Line goes to the arc overload, so only lines and arcs are
                // handled.
                if (curve is Line)
                {
                    grid = Grid.Create(doc, curve as Line);
                }
                else
                {
                    grid = Grid.Create(doc, curve as Arc);
                }
                // Extents errors are swallowed inside SetVerticalExtents, so a grid whose range
                // cannot be set is still returned.
                SetVerticalExtents(grid, doc);
                elements.Insert(grid);
            }

            return elements;
        }

        /// <summary>
        /// 根据弧线创建轴线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static Grid HyNewGrid(this Document doc, Arc arc)
        {
            // Wraps the arc in a one-curve array and returns the first grid created, or null.
            Grid grid = null;
            CurveArray curvelist = new CurveArray();
            curvelist.Append(arc);
            ElementSet Newelens = GetNewGrids(doc,curvelist);
            // Only the first element is read. The set holds one grid per input curve, so here that
            // is the only one.
            if (Newelens.Size > 0)
            {
                ElementSetIterator elesetore = Newelens.ForwardIterator();
                elesetore.Reset();
                while (elesetore.MoveNext())
                {
                    Element ele = elesetore.Current as Element;
                    grid = ele as Grid;
                    break;
                }
            }
            return grid;
        }

        /// <summary>
        /// 根据线创建轴线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Grid HyNewGrid(this Document doc, Line line)
        {
            // Same as the arc overload but for a straight line.
            Grid grid = null;
            CurveArray curvelist = new CurveArray();
            curvelist.Append(line);
            ElementSet Newelens = GetNewGrids(doc,curvelist);
            if (Newelens.Size > 0)
            {
                ElementSetIterator elesetore = Newelens.ForwardIterator();
                elesetore.Reset();
                while (elesetore.MoveNext())
                {
                    Element ele = elesetore.Current as Element;
                    grid = ele as Grid;
                    break;
                }
            }
            return grid;
        }

        /// <summary>
        /// 创建标高
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="dElevation"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.Level HyNewLevel(this Document doc,double dElevation)
        {
            // dElevation is in feet, Revit's internal unit.
            Autodesk.Revit.DB.Level result = null;
            result = Autodesk.Revit.DB.Level.Create(doc, dElevation);
            return result;
        }


        /// <summary>
        /// 在模型中创建包含  弧线和直线  的多段轴网
        /// 要求  首尾相连，不能自相交
        /// 多段轴网的作用是  指 一个轴网多种样式
        /// </summary>
        /// <param name="document">Documnet，不能为NULL</param>
        /// <param name="typeId">ElementID类型，MultiSegmentGridType为ElementType的子类，可以作为参数</param>
        /// <param name="curveLoop">曲面回路，必须为首尾连接的曲面， 第一个 点的  start 和 最后一个点  的end相同</param>
        /// <param name="sketchPlaneId">轴网的草图平面</param>
        /// <returns>ElementID类型的对象，可以根据ID在data base 获取对应 grid对象</returns>
        public static ElementId CreateMultiSegmentGrid(Document document, ElementId typeId, CurveLoop curveLoop, ElementId sketchPlaneId)
        {
            // The loop must be continuous and must not cross itself for MultiSegmentGrid.Create to
            // succeed. Afterwards each segment grid is extended to the full level range.
            ElementId result = MultiSegmentGrid.Create(document, typeId, curveLoop, sketchPlaneId);
            Element ele = document.GetElement(result);
            MultiSegmentGrid multiSegmentGrid = ele as MultiSegmentGrid;
            // Extents are set per member grid, because the multi-segment element itself has no
            // vertical range.
            SetVerticalExtents(multiSegmentGrid, document);
            return result;
        }
        #endregion 族信息获取

        #region 结构部分
        /// <summary>
        /// 创建线负载
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="forceVector"></param>
        /// <param name="momentVector"></param>
        /// <param name="symbol"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static LineLoad CreateHYLineLoad(this Document doc, XYZ startPoint, XYZ endPoint, XYZ forceVector, XYZ momentVector, LineLoadType symbol, SketchPlane plane)
        {
            // Force and moment vectors use Revit's internal units. The load lies in the given
            // sketch plane.
            LineLoad result = null;
            result = LineLoad.Create(doc, startPoint, endPoint, forceVector, momentVector, symbol, plane);
            return result;
        }

        /// <summary>
        /// 创建面负载
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="points"></param>
        /// <param name="forceVector"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        public static AreaLoad CreateHYAreaLoad(this Document doc, IList<XYZ> points, XYZ forceVector, AreaLoadType symbol)
        {
            // Turns the point list into one closed polygon of straight lines and creates a single
            // area load from it.
            AreaLoad result = null;
            List<CurveLoop> curveLoopsList = new List<CurveLoop>();
            CurveLoop curveLoopArray = new CurveLoop();
            for (int i = 0; i < points.Count; i++)
            {
                Curve curve = null;
                // The last point closes back to the first. For 3 points the edges are p0-p1, p1-p2
                // and p2-p0. Consecutive duplicate points would make CreateBound throw.
                if (i == points.Count - 1)
                    curve = Line.CreateBound(points[i], points[0]);
                else
                    curve = Line.CreateBound(points[i], points[i + 1]);
                curveLoopArray.Append(curve);
            }
            curveLoopsList.Add(curveLoopArray);
            result = AreaLoad.Create(doc, curveLoopsList, forceVector, symbol);
            return result;
        }

        /// <summary>
        /// 创建点负载
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="point"></param>
        /// <param name="forceVector"></param>
        /// <param name="momentVector"></param>
        /// <param name="symbol"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static PointLoad CreateHYPointLoad(this Document doc, XYZ point, XYZ forceVector, XYZ momentVector, PointLoadType symbol, SketchPlane plane)
        {
            // Creates a point load at point with the given force and moment vectors.
            PointLoad result = null;
            result = PointLoad.Create(doc, point, forceVector, momentVector, symbol, plane);
            return result;
        }

        /// <summary>
        /// 创建荷载工况
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <param name="nature"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public static LoadCase CreateHYLoadCase(this Document doc, string name, LoadNature nature, Category category)
        {
            // The load case is linked to a load nature and a load case category through their ids.
            LoadCase result = null;
            result = LoadCase.Create(doc, name, nature.Id, category.Id);
            return result;
        }

        /// <summary>
        /// 创建荷载类型
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static LoadNature CreateHYLoadNature(this Document doc, string name)
        {
            // Creates a load nature under the given name.
            LoadNature result = null;
            result = LoadNature.Create(doc, name);
            return result;
        }
        #endregion 结构部分

        #region SetVerticalExtents
        /// <summary>
        /// 设置轴网垂直方向的范围为整个模型
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="doc"></param>
        private static void SetVerticalExtents(Grid grid, Document doc)
        {
            // Any failure here, such as a grid type that does not take vertical extents, is
            // swallowed so that grid creation still succeeds.
            try
            {
                double vrBottom;
                double vrTop;
                // With no levels the range stays bottom = double.MaxValue and top =
                // double.MinValue. That range fails in SetVerticalExtents and is swallowed.
                GetVerticalRange(doc, out vrBottom, out vrTop);
                grid.SetVerticalExtents(vrBottom, vrTop);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 设置多段轴网垂直方向的范围为整个模型
        /// </summary>
        /// <param name="multiSegmentGrid"></param>
        /// <param name="document"></param>
        private static void SetVerticalExtents(MultiSegmentGrid multiSegmentGrid, Document document)
        {
            // The range is computed once and reused for every member grid.
            double vrBottom;
            double vrTop;
            GetVerticalRange(document, out vrBottom, out vrTop);
            // Each member grid gets its own try, so one failure does not stop the rest.
            ICollection<ElementId> grids =  multiSegmentGrid.GetGridIds();
            foreach (ElementId id in grids)
            {
                try
                {
                    Element ele = document.GetElement(id);
                    Grid grid = ele as Grid;
                    grid.SetVerticalExtents(vrBottom, vrTop);
                }
                catch (Exception)
                {
                    
                }
            }
        }

        /// <summary>
        /// 找出最下面和最上面的标高
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        private static void GetVerticalRange(Document doc, out double bottom, out double top)
        {
            // Start values that any real elevation will replace. For example, levels at 0, 3.5 and
            // -1 leave bottom -1 and top 3.5.
            bottom = double.MaxValue;
            top = double.MinValue;
            List<Autodesk.Revit.DB.Level> levels = new List<Autodesk.Revit.DB.Level>();

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            ICollection<Element> elements = collector.OfClass(typeof(Autodesk.Revit.DB.Level)).ToElements();
            // Each Level is compared against both ends, so one level sets both bottom and top.
            foreach (Element e in elements)
            {
                Autodesk.Revit.DB.Level level = e as Autodesk.Revit.DB.Level;
                double elevation = level.Elevation;
                // Uses the tolerance compare, so an elevation within 1e-9 of the current bottom
                // does not replace it.
                if (LessThan(elevation, bottom))
                {
                    bottom = elevation;
                }
                if (LessThan(top, elevation))
                {
                    top = elevation;
                }
            }
        }

        /// <summary>
        /// True only when val1 is below val2 by more than 1e-9. For example, 1.0 and 1.0 + 1e-10
        /// compare as not less.
        /// </summary>
        private static bool LessThan(double val1, double val2)
        {
            return (val1 - val2) < -_epsDouble;
        }
        #endregion SetVerticalExtents
    }
}
