/*
 * Extension and helper methods over the Revit API for MEP connectors, element categories and
 * parameters, text note placement, plan views, datums and shape-driven rebar. Connector queries
 * start from GetConnectorManager, which takes the manager from an MEP curve or from a family
 * instance's MEP model. They then pass through GetConnectors and the two AsEnumerable wrappers,
 * which return an empty sequence rather than null when there is no manager or set. Category tests
 * resolve a BuiltInCategory through the element's document and compare names, and the duct and
 * piping system tests are built from them. Length, velocity and flow getters and setters pair a
 * private raw parameter read or write with a UnitConvert call.
 */
using Autodesk.Revit.DB;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using Autodesk.Revit.DB.Architecture;
using System;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    // 定义用于 Rebar、Connector 和 MEPSystem / Element 的扩展方法
    public static class RevitElementExtension
    {
        /// <summary>
        /// Shared static tolerance, computed once by passing 0.5 through UnitConvert.LengthToStd;
        /// the field is public and writable, so an assignment anywhere changes it for every caller.
        /// </summary>
        public static double PointEqualTol = UnitConvert.LengthToStd(0.5);
        /// <summary>
        /// Shared, writable angle tolerance kept as a raw double.
        /// </summary>
        public static double AngleEqualTol = 0.3490658503988659;

        /// <summary>
        /// Both this method and ComputeDrivingCurves go through the rebar's shape-driven accessor,
        /// so they return the same curve list.
        /// </summary>
        public static IList<Curve> ComputeRebarDrivingCurves(this Rebar inputRebar)
        {
            return inputRebar.GetShapeDrivenAccessor().ComputeDrivingCurves();
        }

        /// <summary>
        /// Gives the host element id as the result and the link element id through the out
        /// parameter; both come straight from the segment, so a caller can tell a host boundary
        /// from one in a linked model.
        /// </summary>
        public static ElementId GetBoundarySegmentElementId(BoundarySegment inputBoundarySegment, out ElementId linkedElementId)
        {
            ElementId boundarySegmentElementId = null;
            linkedElementId = null;
            boundarySegmentElementId = inputBoundarySegment.ElementId;
            linkedElementId = inputBoundarySegment.LinkElementId;
            return boundarySegmentElementId;
        }

        public static Parameter GetParameter(this Element elem, BuiltInParameter parameterId)
        {
            return elem.get_Parameter(parameterId);
        }

        public static Parameter GetParameter(this Element elem, Definition definition)
        {
            return elem.get_Parameter(definition);
        }

        public static Parameter GetParameter(this Element elem, Guid guid)
        {
            return elem.get_Parameter(guid);
        }

        /// <summary>
        /// A missing mark parameter gives an empty string. A parameter that exists is returned as
        /// AsString gives it, with no further check.
        /// </summary>
        public static string GetMark(this Element elem)
        {
            Parameter parameter = elem.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
            if (parameter == null)
                return string.Empty;
            return parameter.AsString();
        }

        /// <summary>
        /// The lookup is by display name, not by built-in id or GUID, so it depends on the name the
        /// parameter shows in the model.
        /// </summary>
        public static Parameter GetParameter(this Element elem, string paramName)
        {
            Parameter paramObj = null;
            paramObj = elem.LookupParameter(paramName);
            return paramObj;
        }

        public static Parameter GetLockProperty(this Element elem)
        {
            Parameter paramObj = null;
            paramObj = elem.get_Parameter(BuiltInParameter.DATUM_IS_PICKED);
            return paramObj;
        }

        /// <summary>
        /// LevelId is resolved through the element's own document; the "as Level" cast gives null
        /// when the id resolves to nothing or to an element that is not a level.
        /// </summary>
        public static Level GetHYLevel(this Element elem)
        {
            Level level = null;
            level = elem.Document.GetElementById(elem.LevelId) as Level;
            return level;
        }

        public static string GetFamilyNameBySymbol(this FamilySymbol fs)
        {
            string fsFamilyName = "";
            fsFamilyName = fs.FamilyName;
            return fsFamilyName;
        }

        /// <summary>
        /// Moves pt from a cell's reference corner to a text insertion point chosen by the combined
        /// horizontal and vertical alignment flags. Vertical moves use the cell height or the text
        /// height, and horizontal moves use the cell width. A small margin, dis, is scaled by scale
        /// and pushes the text in from the cell edges; for example dpiY = 96 gives dis = (2 / 96) *
        /// 0.08333 ≈ 0.001736.
        /// </summary>
        public static void GetTextNotePosition(ref XYZ pt, TextAlignFlags txtAlign, double dCellHeight, double dCellWidth, double txtHeight, double dpiY, double scale)
        {
            var dis = (2.0 / dpiY) * 0.08333;
            // Each case label is a two-flag combination, so the flags must match one pair exactly;
            // any other value falls to the default branch, which repeats the left-bottom
            // placement.
            switch (txtAlign)
            {
                // Left-bottom: up by the full cell height, then right by the margin and down by
                // the margin, so the text sits just inside that corner.
                case TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_BOTTOM:
                    pt = pt + (XYZ.BasisY * dCellHeight);
                    pt = pt + (XYZ.BasisX * dis) * scale;
                    pt = pt - (XYZ.BasisY * dis) * scale;
                    break;
                // Middle alignments move up by half of cell height plus text height and get no
                // vertical margin; e.g. cell height 0.02 and text height 0.01 give an upward move
                // of 0.015.
                case TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_MIDDLE:
                    pt = pt + (XYZ.BasisY * 0.5 * (dCellHeight + txtHeight));
                    pt = pt + (XYZ.BasisX * dis) * scale;
                    break;
                // Top alignments move up by the text height only, then up again by the margin.
                case TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_TOP:
                    pt = pt + (XYZ.BasisY * txtHeight);
                    pt = pt + (XYZ.BasisX * dis) * scale;
                    pt = pt + (XYZ.BasisY * dis) * scale;
                    break;
                // Center alignments move right by half the cell width and get no horizontal
                // margin.
                case TextAlignFlags.TEF_ALIGN_CENTER | TextAlignFlags.TEF_ALIGN_BOTTOM:
                    pt = pt + (XYZ.BasisX * dCellWidth / 2);
                    pt = pt + (XYZ.BasisY * dCellHeight);
                    pt = pt - (XYZ.BasisY * dis) * scale;
                    break;
                case TextAlignFlags.TEF_ALIGN_CENTER | TextAlignFlags.TEF_ALIGN_MIDDLE:
                    pt = pt + (XYZ.BasisX * dCellWidth / 2);
                    pt = pt + (XYZ.BasisY * 0.5 * (dCellHeight + txtHeight));
                    break;
                case TextAlignFlags.TEF_ALIGN_CENTER | TextAlignFlags.TEF_ALIGN_TOP:
                    pt = pt + (XYZ.BasisY * txtHeight);
                    pt = pt + (XYZ.BasisX * dCellWidth / 2);
                    pt = pt + (XYZ.BasisY * dis) * scale;
                    break;
                // Right alignments move right by the full cell width, then back left by the
                // margin, mirroring the left cases.
                case TextAlignFlags.TEF_ALIGN_RIGHT | TextAlignFlags.TEF_ALIGN_BOTTOM:
                    pt = pt + (XYZ.BasisX * dCellWidth);
                    pt = pt + (XYZ.BasisY * dCellHeight);
                    pt = pt - (XYZ.BasisX * dis) * scale;
                    pt = pt - (XYZ.BasisY * dis) * scale;
                    break;
                case TextAlignFlags.TEF_ALIGN_RIGHT | TextAlignFlags.TEF_ALIGN_MIDDLE:
                    pt = pt + (XYZ.BasisX * dCellWidth);
                    pt = pt + (XYZ.BasisY * 0.5 * (dCellHeight + txtHeight));
                    pt = pt - (XYZ.BasisX * dis) * scale;
                    break;
                case TextAlignFlags.TEF_ALIGN_RIGHT | TextAlignFlags.TEF_ALIGN_TOP:
                    pt = pt + (XYZ.BasisX * dCellWidth);
                    pt = pt + (XYZ.BasisY * txtHeight);
                    pt = pt - (XYZ.BasisX * dis) * scale;
                    pt = pt + (XYZ.BasisY * dis) * scale;
                    break;
                default:
                    pt = pt + (XYZ.BasisY * dCellHeight);
                    pt = pt + (XYZ.BasisX * dis) * scale;
                    pt = pt - (XYZ.BasisY * dis) * scale;
                    break;
            }
        }

        /// <summary>
        /// Offsets a text insertion point by quadrant code quar. Every branch ends with an upward
        /// move of dH * view.Scale. Worked with dH = 0.01 and scale 100: quar 1 gives right 60 /
        /// 304.8 (60 mm in Revit's internal feet) and up 1.0. quar 3 moves down 1.0 then up 1.0, so
        /// it returns the original point. quar 4 moves right 60 mm with no net vertical change. Any
        /// other value only moves up 1.0.
        /// </summary>
        public static XYZ GetTextNotePosition(XYZ ptText, int quar, double dH, double dWidth, View view)
        {
            var pm = ptText;//文字的插入点
            XYZ interval = null;
            //设置文字的位置 参考复制图纸系统中文字的偏差距离
            if (quar == 1)
            {
                pm = pm + (XYZ.BasisX * 60.0 / 304.8);
            }
            else if (quar == 3)
            {
                // The downward interval in quadrants 3 and 4 cancels the common upward move at the
                // end of the method.
                interval = -XYZ.BasisY * dH * view.Scale;
                pm = pm + interval;
            }
            else if (quar == 4)
            {
                interval = -XYZ.BasisY * dH * view.Scale;
                pm = pm + (XYZ.BasisX * 60.0 / 304.8);
                pm = pm + interval;
            }
            pm = pm + (XYZ.BasisY * dH * view.Scale);
            return pm;
        }

        /// <summary>
        /// Same as GetTextNotePosition except in quadrant 4, where only the 60 mm horizontal shift
        /// is applied before the common upward move. With dH = 0.01 and scale 100 the result is
        /// right 60 mm and up 1.0.
        /// </summary>
        public static XYZ GetTextNotePositions(XYZ ptText, int quar, double dH, double dWidth, View view)
        {
            var pm = ptText;//文字的插入点
            XYZ interval = null;
            //设置文字的位置 参考复制图纸系统中文字的偏差距离
            if (quar == 1)
            {
                pm = pm + (XYZ.BasisX * 60.0 / 304.8);
            }
            else if (quar == 3)
            {
                interval = -XYZ.BasisY * dH * view.Scale;
                pm = pm + interval;
            }
            else if (quar == 4)
            {
                interval = -XYZ.BasisY * dH * view.Scale;
                pm = pm + (XYZ.BasisX * 60.0 / 304.8);
            }
            pm = pm + (XYZ.BasisY * dH * view.Scale);
            return pm;
        }

        /// <summary>
        /// Reads and writes of the note's Coord and Width pass straight through. Setting either one
        /// changes the element, so Revit requires an open transaction.
        /// </summary>
        public static XYZ GetTextNoteCoord(TextNote txtNote)
        {
            XYZ ptCoord = null;
            ptCoord = txtNote.Coord;
            return ptCoord;
        }

        public static void SetTextNoteCoord(TextNote txtNote, XYZ ptCoord)
        {
            txtNote.Coord = ptCoord;
        }

        public static double GetTextNoteWidth(TextNote txtNote)
        {
            double width = 0.0;
            width = txtNote.Width;
            return width;
        }

        public static void SetTextNoteWidth(TextNote txtNote, double dWidth)
        {
            txtNote.Width = dWidth;
        }

        /// <summary>
        /// A null set gives an empty sequence, and OfType keeps only Connector items, so callers
        /// can chain LINQ without null checks.
        /// </summary>
        public static IEnumerable<Connector> AsEnumerable(this ConnectorSet connectorSet)
        {
            if (connectorSet == null)
                return Enumerable.Empty<Connector>();

            return connectorSet.OfType<Connector>();
        }

        /// <summary>
        /// A null manager gives an empty sequence; otherwise the call delegates to the ConnectorSet
        /// overload through the manager's Connectors.
        /// </summary>
        public static IEnumerable<Connector> AsEnumerable(this ConnectorManager connectorManager)
        {
            if (connectorManager == null)
                return Enumerable.Empty<Connector>();

            return connectorManager.Connectors.AsEnumerable();
        }

        public static double GetDistanceTo(this Connector connector, XYZ point)
        {
            return connector.Origin.DistanceTo(point);
        }

        /// <summary>
        /// Membership test over the params array; calling it with no types always gives false.
        /// </summary>
        public static bool IsTypeMatch(this Connector connector, params ConnectorType[] connectorTypes)
        {
            return connectorTypes.Contains(connector.ConnectorType);
        }

        /// <summary>
        /// Connectors that are actually connected count as the same position right away. Otherwise
        /// both must share a connector type, both must be End, Curve or Physical, and their origins
        /// must be almost equal. Even then the result is true only if their physical references
        /// share at least one connector under the ConnectorPositionEquality comparer.
        /// </summary>
        public static bool IsSamePositionTo(this Connector connector, Connector connectorOther)
        {
            if (connector.IsConnectedTo(connectorOther))
                return true;

            if (!(connector.ConnectorType == connectorOther.ConnectorType &&
                IsEndOrCurveOrPhysical(connector) && IsEndOrCurveOrPhysical(connectorOther) &&
                connector.Origin.IsAlmostEqualTo(connectorOther.Origin)))
                return false;

            var connectorsThis = connector.AllRefs.AsEnumerable().Where(IsEndOrCurveOrPhysical);
            var connectorsOther = connectorOther.AllRefs.AsEnumerable().Where(IsEndOrCurveOrPhysical);

            // Intersect relies on the comparer's equality and hash code to match references from
            // the two sides; Any stops at the first common one.
            return connectorsThis.Intersect(connectorsOther, new ConnectorPositionEquality()).Any();
        }

        /// <summary>
        /// Compares the Z axes of the two connector coordinate systems. AngleTo gives radians from
        /// 0 to π, so two connectors facing each other give π and parallel ones give 0.
        /// </summary>
        public static double GetAngleTo(this Connector connector, Connector connectorOther)
        {
            var angleThis = connector.CoordinateSystem.BasisZ;
            var angleOther = connectorOther.CoordinateSystem.BasisZ;
            return angleThis.AngleTo(angleOther);
        }

        /// <summary>
        /// Returns the first reference owned by a different element whose type is End, Curve or
        /// Physical. A connector that is null or not connected gives null, as does one whose only
        /// refs belong to its own element or are logical.
        /// </summary>
        public static Connector GetConnectedConnector(this Connector connector)
        {
            if (connector == null || !connector.IsConnected)
                return null;

            return connector.AllRefs.AsEnumerable().
                FirstOrDefault(c => c.Owner.Id != connector.Owner.Id && IsEndOrCurveOrPhysical(c));
        }

        /// <summary>
        /// The domain picks which system type to read, and that enum is cast by its integer value
        /// to MEPSystemClassification. A null connector or any domain other than piping, HVAC or
        /// electrical gives Undefined.
        /// </summary>
        public static MEPSystemClassification GetSystemClass(this Connector connector)
        {
            if (connector == null)
                return MEPSystemClassification.Undefined;

            switch (connector.Domain)
            {
                case Domain.DomainPiping:
                    return (MEPSystemClassification)connector.PipeSystemType;
                case Domain.DomainHvac:
                    return (MEPSystemClassification)connector.DuctSystemType;
                case Domain.DomainElectrical:
                    return (MEPSystemClassification)connector.ElectricalSystemType;
            }
            return MEPSystemClassification.Undefined;
        }

        public static string GetSystemName(this Connector connector)
        {
            // A null connector, no MEP system or a null name all give an empty string.
            return connector?.MEPSystem?.Name ?? "";
        }

        /// <summary>
        /// Linear scan keeping the strictly smaller distance, so on ties the first connector in
        /// sequence order wins; e.g. distances 3, 1, 1 return the second. A null or empty sequence
        /// gives null, and a single item is returned without measuring. Any and Count each
        /// enumerate the sequence again.
        /// </summary>
        public static Connector GetNearestConnector(this IEnumerable<Connector> connectors, XYZ point)
        {
            if (connectors == null || !connectors.Any()) return null;
            if (connectors.Count() == 1) return connectors.First();
            Connector nearestConn = null;
            var distMin = double.MaxValue;
            foreach (var conn in connectors)
            {
                var dist = conn.GetDistanceTo(point);
                if (dist < distMin)
                {
                    nearestConn = conn;
                    distMin = dist;
                }
            }
            return nearestConn;
        }

        /// <summary>
        /// Mirror of GetNearestConnector: starts below every distance and keeps the strictly larger
        /// one, so on ties the first farthest connector in order is returned.
        /// </summary>
        public static Connector GetFarestConnector(this IEnumerable<Connector> connectors, XYZ point)
        {
            if (connectors == null || !connectors.Any()) return null;
            if (connectors.Count() == 1) return connectors.First();
            Connector farestConn = null;
            var distMax = double.MinValue;
            foreach (var conn in connectors)
            {
                var dist = conn.GetDistanceTo(point);
                if (dist > distMax)
                {
                    farestConn = conn;
                    distMax = dist;
                }
            }
            return farestConn;
        }

        /// <summary>
        /// Agrees with GetConnectorManager: only MEP curves and family instances with an MEP model
        /// can yield a connector manager.
        /// </summary>
        public static bool HasConnectors(this Element element)
        {
            return element is MEPCurve || (element is FamilyInstance && ((FamilyInstance)element).MEPModel != null);
        }

        /// <summary>
        /// Family instances are checked first; anything that is neither a family instance nor an
        /// MEP curve, including null, gives null.
        /// </summary>
        public static ConnectorManager GetConnectorManager(this Element element)
        {
            if (element is FamilyInstance fitting)
            {
                return fitting.MEPModel == null ? null : fitting.MEPModel.ConnectorManager;
            }
            else
            {
                return element is MEPCurve mepCurve ? mepCurve.ConnectorManager : null;
            }
        }

        /// <summary>
        /// Entry point for most connector queries here; an element without a connector manager
        /// gives an empty sequence rather than null.
        /// </summary>
        public static IEnumerable<Connector> GetConnectors(this Element element)
        {
            var connManager = element.GetConnectorManager();
            return connManager == null ? Enumerable.Empty<Connector>() : connManager.AsEnumerable();
        }

        public static IEnumerable<Connector> GetConnectors(this Element element, Func<Connector, bool> predicate)
        {
            var connectors = element.GetConnectors();
            return connectors == null ? Enumerable.Empty<Connector>() : connectors.Where(predicate);
        }

        /// <summary>
        /// 所有构件的连接件
        /// </summary>
        public static IEnumerable<Connector> GetAllConnectors(this IEnumerable<Element> elements)
        {
            return elements.SelectMany(elem => elem.GetConnectors());
        }

        /// <summary>
        /// 是否为端部、曲线或物理连接件（不含逻辑连接件）
        /// </summary>
        public static bool IsEndOrCurveOrPhysical(this Connector connector)
        {
            return connector.ConnectorType == ConnectorType.End || connector.ConnectorType == ConnectorType.Curve || connector.ConnectorType == ConnectorType.Physical;
        }

        public static IEnumerable<Connector> GetConnectors(this Element element, ConnectorType connType)
        {
            return element.GetConnectors(con => con.ConnectorType == connType);
        }

        /// <summary>
        /// Any exception while reading connectors or measuring distances is swallowed and gives
        /// null, the same result as an element without connectors.
        /// </summary>
        public static Connector GetNearestConnector(this Element elem, XYZ selectPoint)
        {
            try
            {
                var connectors = elem.GetConnectors();
                if (connectors == null || !connectors.Any())
                    return null;

                return connectors.GetNearestConnector(selectPoint);
            }
            catch { return null; }
        }

        /// <summary>
        /// Unlike GetNearestConnector on an element, this has no try/catch, so exceptions from the
        /// connector queries reach the caller.
        /// </summary>
        public static Connector GetFarestConnector(this Element elem, XYZ selectPoint)
        {
            var connectors = elem.GetConnectors();
            if (connectors == null || !connectors.Any())
                return null;

            return connectors.GetFarestConnector(selectPoint);
        }

        /// <summary>
        /// Returns null when every connector is connected or the element has none.
        /// </summary>
        public static Connector GetFirstOpenConnector(this Element elem)
        {
            var connectors = elem.GetConnectors();
            if (connectors == null)
                return null;

            return connectors.FirstOrDefault(con => !con.IsConnected);
        }

        /// <summary>
        /// Builds "FamilyName/InstanceName", e.g. family "FamA" and instance name "Type1" give
        /// "FamA/Type1"; a null instance gives an empty string.
        /// </summary>
        public static string GetFamilyInstanceName(this FamilyInstance fi)
        {
            if (fi == null)
                return string.Empty;

            var insName = fi.Name;
            var fName = fi.Symbol.Family.Name;
            return fName + "/" + insName;
        }

        /// <summary>
        /// The built-in category is resolved through the element's document settings and matched by
        /// category name rather than id, so any category with the same name also passes. A null
        /// element or an unresolved category gives false.
        /// </summary>
        public static bool IsCategory(this Element elem, BuiltInCategory buildInCat)
        {
            if (elem == null) return false;

            var cat = elem.Document.Settings.Categories[buildInCat];
            return cat != null && elem.Category.Name == cat.Name;
        }

        /// <summary>
        /// Ducts, flex ducts, duct accessories, fittings and terminals count as duct objects;
        /// pipes, flex pipes, pipe accessories and fittings count as piping objects. Mechanical
        /// equipment and fixtures belong to neither group.
        /// </summary>
        public static bool IsMEPSystemObject(this Element elem)
        {
            return IsDuctSystemObject(elem) || IsPipingSystemObject(elem);
        }

        public static bool IsMEPCurve(this Element elem)
        {
            return elem is MEPCurve;
        }

        public static bool IsDuctSystemObject(this Element elem)
        {
            return IsDuct(elem) || IsFlexDuct(elem) ||
                   IsDuctAccessory(elem) || IsDuctFitting(elem) ||
                   IsDuctTerminal(elem);
        }

        public static bool IsPipingSystemObject(this Element elem)
        {
            return IsPipe(elem) || IsPipeAccessory(elem) ||
                   IsPipeFitting(elem) || IsFlexPipe(elem);
        }

        public static bool IsDuct(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctCurves);
        }

        public static bool IsFlexDuct(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_FlexDuctCurves);
        }

        public static bool IsDuctFitting(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctFitting);
        }

        public static bool IsDuctAccessory(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctAccessory);
        }

        public static bool IsDuctTerminal(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_DuctTerminal);
        }

        public static bool IsPipe(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_PipeCurves);
        }

        public static bool IsFlexPipe(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_FlexPipeCurves);
        }

        public static bool IsPipeFitting(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_PipeFitting);
        }

        public static bool IsFixtures(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_Fixtures);
        }

        public static bool IsPipeAccessory(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_PipeAccessory);
        }

        public static bool IsMechanicalEquipment(this Element element)
        {
            return element.IsCategory(BuiltInCategory.OST_MechanicalEquipment);
        }

        /// <summary>
        /// Only family instances carry an MEP model here; any other element, or null, gives null.
        /// </summary>
        public static MEPModel GetMEPModel(this Element element)
        {
            var fi = element as FamilyInstance;
            return fi == null ? null : fi.MEPModel;
        }

        /// <summary>
        /// Only the first connector is consulted, so an element whose connectors belong to
        /// different systems reports the class of whichever comes first.
        /// </summary>
        public static MEPSystemClassification GetSystemClass(this Element element)
        {
            var connectors = element.GetConnectors();
            return connectors != null && connectors.Any() ?
                connectors.FirstOrDefault().GetSystemClass() : MEPSystemClassification.Undefined;
        }

        /// <summary>
        /// An element with no connectors, or one whose lookup failed, reports double.MaxValue, so
        /// it never wins a search for the smallest distance.
        /// </summary>
        public static double GetConnectorMinDistanceTo(this Element elem, XYZ point)
        {
            var conn = elem.GetNearestConnector(point);
            return conn == null ? double.MaxValue : conn.Origin.DistanceTo(point);
        }

        /// <summary>
        /// An element with no system name counts as matching any filter. Otherwise the test is a
        /// case-sensitive substring check; e.g. system name "SA-01" matches "SA" but not "sa".
        /// </summary>
        public static bool ContainsSystemName(this Element elem, string systemName)
        {
            var flag = true;
            var sysName = elem.GetSystemName();
            if (!string.IsNullOrEmpty(sysName))
                flag = sysName.Contains(systemName);
            return flag;
        }

        public static bool HasParameter(this Element elem, BuiltInParameter parameterId)
        {
            return elem.get_Parameter(parameterId) != null;
        }

        /// <summary>
        /// Reads the system name parameter; an element without that parameter gives an empty
        /// string.
        /// </summary>
        public static string GetSystemName(this Element elem)
        {
            var sysURLParam = elem.get_Parameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM);
            if (sysURLParam == null) return "";
            return sysURLParam.AsString();
        }

        /// <summary>
        /// The duct system type parameter holds an element id. That id is resolved to a
        /// MechanicalSystemType, and a missing parameter or a non-matching element gives false.
        /// </summary>
        public static bool IsDuctReturnSystem(this Element elem)
        {
            var sysTypeParam = elem.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
            if (sysTypeParam == null) return false;
            var elemId = sysTypeParam.AsElementId();
            var ductSysType = elem.Document.GetElementById(elemId) as MechanicalSystemType;
            if (ductSysType == null) return false;
            return ductSysType.SystemClassification == MEPSystemClassification.ReturnAir;
        }

        /// <summary>
        /// A missing parameter reads as 0, so the typed getters below return whatever UnitConvert
        /// gives for 0 rather than failing.
        /// </summary>
        private static double GetParameterValue(this Element elem, BuiltInParameter builtInParam)
        {
            var param = elem.get_Parameter(builtInParam);
            if (param == null) return 0;
            return param.AsDouble();
        }

        /// <summary>
        /// A missing parameter is skipped without error. The value is written as given, so callers
        /// convert it first.
        /// </summary>
        private static void SetParameterValue(this Element elem, BuiltInParameter builtInParam, double valueImperial)
        {
            var param = elem.get_Parameter(builtInParam);
            if (param != null)
            {
                param.Set(valueImperial);
            }
        }

        /// <summary>
        /// Reads the raw parameter double and passes it through UnitConvert.LengthToInternal.
        /// SetDistance applies the matching LengthToStd before writing.
        /// </summary>
        public static double GetDistance(this Element elem, BuiltInParameter builtInParam)
        {
            var value = elem.GetParameterValue(builtInParam);
            return UnitConvert.LengthToInternal(value);
        }

        /// <summary>
        /// Only ducts, pipes, flex ducts and flex pipes with a mark value return it. Every other
        /// element, or a mark without a value, gives an empty string.
        /// </summary>
        public static string GetRevitNumber(this Element elem)
        {
            // 获取构件的Mark值
            if (elem is Duct || elem is Pipe || elem is FlexDuct || elem is FlexPipe)
            {
                var rvtNumParam = elem.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
                if (rvtNumParam != null && rvtNumParam.HasValue)
                {
                    return rvtNumParam.AsString();
                }
            }
            return "";
        }

        public static double GetCurveLength(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.CURVE_ELEM_LENGTH)
        {
            return elem.GetDistance(builtInParam);
        }

        /// <summary>
        /// Velocity, flow, addition flow and pressure follow the same pattern as GetDistance: raw
        /// read, then the matching UnitConvert ...ToInternal method.
        /// </summary>
        public static double GetVelocity(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_VELOCITY)
        {
            var value1 = elem.GetParameterValue(builtInParam);
            return UnitConvert.VelocityToInternal(value1);
        }

        public static double GetFlow(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_DUCT_FLOW_PARAM)
        {
            var value1 = elem.GetParameterValue(builtInParam);
            return UnitConvert.FlowToInternal(value1);
        }

        public static double GetAdditionFlow(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_DUCT_FITTING_ADDITION_FLOW_PARAM)
        {
            var value1 = elem.GetParameterValue(builtInParam);
            return UnitConvert.FlowToInternal(value1);
        }

        public static double GetPressure(this Element elem, BuiltInParameter builtInParam)
        {
            var value1 = elem.GetParameterValue(builtInParam);
            return UnitConvert.PressureToInternal(value1);
        }

        /// <summary>
        /// The setters convert with UnitConvert ...ToStd and then write. Writing requires an open
        /// transaction.
        /// </summary>
        public static void SetDistance(this Element elem, BuiltInParameter builtInParam, double value)
        {
            var value1 = UnitConvert.LengthToStd(value);
            elem.SetParameterValue(builtInParam, value1);
        }

        public static void SetVelocity(this Element elem, BuiltInParameter builtInParam, double value)
        {
            var value1 = UnitConvert.VelocityToStd(value);
            elem.SetParameterValue(builtInParam, value1);
        }

        public static void SetFlow(this Element elem, BuiltInParameter builtInParam, double value)
        {
            var value1 = UnitConvert.FlowToStd(value);
            elem.SetParameterValue(builtInParam, value1);
        }

        /// <summary>
        /// Both vectors are normalized before comparison, so length does not matter. Opposite
        /// directions also count as parallel, and IsAlmostEqualTo's default tolerance decides
        /// closeness.
        /// </summary>
        public static bool IsParallelTo(this XYZ vec1, XYZ vec2)
        {
            var vec1Nor = vec1.Normalize();
            var vec2Nor = vec2.Normalize();

            return vec1Nor.IsAlmostEqualTo(vec2Nor) || vec1Nor.IsAlmostEqualTo(vec2Nor.Negate());
        }

        /// <summary>
        /// Like IsParallelTo, but opposite directions give false.
        /// </summary>
        public static bool IsSameDirectionTo(this XYZ vec1, XYZ vec2)
        {
            var vec1Nor = vec1.Normalize();
            var vec2Nor = vec2.Normalize();

            return vec1Nor.IsAlmostEqualTo(vec2Nor);
        }

        /// <summary>
        /// The dot product is taken on the raw vectors, so the 0.001 threshold scales with their
        /// lengths. For example (1,0,0) and (0.0005,1,0) give 0.0005 and pass, but the same vectors
        /// scaled by 10 give 0.05 and fail.
        /// </summary>
        public static bool IsPerpendicularTo(this XYZ vec1, XYZ vec2)
        {
            return Math.Abs(vec1.DotProduct(vec2)) < 0.001;
        }

        /// <summary>
        /// A vector perpendicular to a planar face lies along the face normal, so this tests
        /// parallelism with FaceNormal in either sense.
        /// </summary>
        public static bool IsPerpendicularTo(this XYZ vec, PlanarFace plane)
        {
            return vec.IsParallelTo(plane.FaceNormal);
        }

        /// <summary>
        /// Tests the raw Z component, so a long vector with a small tilt can still fail; e.g.
        /// (100,0,0.01) passes but (1000,0,0.01*10) gives Z 0.1 and fails.
        /// </summary>
        public static bool IsParallelToXYPlane(this XYZ vec)
        {
            return Math.Abs(vec.Z) < 0.001;
        }

        public static XYZ Polar(this XYZ basePoint, XYZ vec)
        {
            return basePoint + vec;
        }

        /// <summary>
        /// The angle is measured from +Y toward +X (sine gives X, cosine gives Y) and the Z of the
        /// base point is kept. For example angle π/2 and length 2 from the origin give (2,0,0).
        /// </summary>
        public static XYZ Polar(this XYZ basePoint, double angle, double length)
        {
            return basePoint + (length * new XYZ(Math.Sin(angle), Math.Cos(angle), 0));
        }

        public static Curve GetCurve(this BoundarySegment segment)
        {
            Curve curve = null;
            curve = segment.GetCurve();
            return curve;
        }

        /// <summary>
        /// A null document gives null. The segment's host element id is resolved in the given
        /// document, so the element comes from that document and not from a linked model.
        /// </summary>
        public static Element GetElement(this BoundarySegment segment, Document doc)
        {
            if (doc == null)
            {
                return null;
            }
            Element linkElement = null;
            linkElement = doc.GetElement(segment.ElementId);
            return linkElement;
        }

        public static XYZ FaceNormal(this PlanarFace face)
        {
            XYZ faceNormal = null;
            faceNormal = face.FaceNormal;
            return faceNormal;
        }

        /// <summary>
        /// Copies the note's leaders into a new LeaderArray; a note without leaders gives an empty
        /// array rather than null.
        /// </summary>
        public static LeaderArray HyGetLeaders(this TextNote textNote)
        {
            LeaderArray leaderArrayTxt = null;
            leaderArrayTxt = new LeaderArray();
            foreach (Leader item in textNote.GetLeaders())
            {
                leaderArrayTxt.Append(item);
            }
            return leaderArrayTxt;
        }

        public static LeaderArray HyGetLeaders(this AnnotationSymbol symbol)
        {
            LeaderArray leaderArrayTxt = null;
            leaderArrayTxt = new LeaderArray();
            foreach (Leader item in symbol.GetLeaders())
            {
                leaderArrayTxt.Append(item);
            }
            return leaderArrayTxt;
        }

        public static Parameter GetUnderLayParameter(this ViewPlan viewplan)
        {
            Parameter paramObj = null;
            paramObj = viewplan.GetParameter(BuiltInParameter.GRAPH_UNDERLAY_ID);
            return paramObj;
        }

        /// <summary>
        /// Reads the underlay id, base level id and base level direction from the plan view's
        /// parameters.
        /// </summary>
        public static BaseLineInfo GetBaseLineParameter(this ViewPlan viewplan)
        {
            BaseLineInfo baseLineInfo = new BaseLineInfo();
            baseLineInfo.BaseLineID = viewplan.GetParameter(BuiltInParameter.GRAPH_UNDERLAY_ID).AsElementId();
            baseLineInfo.TopLevelID = viewplan.GetParameter(BuiltInParameter.PLAN_BASE_LEVEL_PARAM).AsElementId();
            baseLineInfo.BaseLineDirection = viewplan.get_Parameter(BuiltInParameter.PLAN_BASE_LEVEL_DIRECTION).AsInteger();
            return baseLineInfo;
        }

        /// <summary>
        //  设置视图中底图
        /// </summary>
        public static void SetBaseLineParameter(ViewPlan viewplan, BaseLineInfo baseLineInfo)
        {
            // The underlay is written first and the document is regenerated before the dependent
            // base level and direction parameters are set. Those two are written only when the new
            // underlay id is valid, so clearing the underlay leaves them untouched. Setting
            // parameters and regenerating both need an open transaction.
            viewplan.GetParameter(BuiltInParameter.GRAPH_UNDERLAY_ID).Set(baseLineInfo.BaseLineID);

            viewplan.Document.Regenerate();
            if (ElementId.InvalidElementId != baseLineInfo.BaseLineID)
            {
                viewplan.GetParameter(BuiltInParameter.PLAN_BASE_LEVEL_PARAM).Set(baseLineInfo.TopLevelID);
                viewplan.get_Parameter(BuiltInParameter.PLAN_BASE_LEVEL_DIRECTION).Set(baseLineInfo.BaseLineDirection);
            }
        }

        /// <summary>
        /// The type id is resolved in the grid's own document; the cast gives null if that element
        /// is not a GridType.
        /// </summary>
        public static GridType GetGridType(this Grid grid)
        {
            GridType gridType = null;
            var doc = grid.Document;
            gridType = doc.GetElement(grid.GetTypeId()) as GridType;
            return gridType;
        }

        public static void HyExtendToAllLevels(this Grid grid)
        {
        }

        public static Plane GetRefPlane(this ReferencePlane refPlane)
        {
            Plane plane = null;
            plane = refPlane.GetPlane();
            return plane;
        }

        public static Reference PlaneReference(this Level level)
        {
            Reference reference = null;
            reference = level.GetPlaneReference();
            return reference;
        }

        public static void ChangeLevelType(this Level level, LevelType levelType)
        {
            level.ChangeTypeId(levelType.Id);
        }

        /// <summary>
        /// Unlike GetGridType, the type id is resolved in the document passed in, so the caller
        /// must pass the level's own document.
        /// </summary>
        public static LevelType GetLevelType(this Level level, Document doc)
        {
            LevelType levelType = null;
            levelType = doc.GetElement(level.GetTypeId()) as LevelType;
            return levelType;
        }

        /// <summary>
        /// Both wrappers forward to TextElement for the given text type; the local in the maximum
        /// version is named minWidth but holds the maximum.
        /// </summary>
        public static double GetMinimumAllowedWidth(Document doc, ElementId textNodeTypeId)
        {
            double minWidth = 0.0;
            minWidth = TextElement.GetMinimumAllowedWidth(doc, textNodeTypeId);
            return minWidth;
        }

        public static double GetMaximumAllowedWidth(Document doc, ElementId textNodeTypeId)
        {
            double minWidth = 0.0;
            minWidth = TextElement.GetMaximumAllowedWidth(doc, textNodeTypeId);
            return minWidth;
        }

        /// <summary>
        /// Reads the grid's view-specific extents in the given view and returns the first curve
        /// only. A null grid, an empty curve list or any exception from the query gives null.
        /// </summary>
        public static Curve GetGridCurve(View view, Grid grid)
        {
            if (grid == null)
            {
                return null;
            }
            try
            {
                var curveArray = grid.GetCurvesInView(DatumExtentType.ViewSpecific, view);
                if (curveArray.Count <= 0)
                {
                    return null;
                }
                return curveArray[0];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same approach as GetGridCurve, applied to a level's view-specific curves in the view.
        /// </summary>
        public static Curve GetLevelCurve(View view, Level level)
        {
            if (level == null)
            {
                return null;
            }
            try
            {
                var curveArray = level.GetCurvesInView(DatumExtentType.ViewSpecific, view);
                if (curveArray.Count <= 0)
                {
                    return null;
                }
                return curveArray[0];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 平面钢筋设置钢筋形状
        /// </summary>
        public static void SetRebarShapeId(this Rebar rebar, ElementId shapeId)
        {
            // Goes through the shape-driven accessor, like the other rebar helpers here.
            rebar.GetShapeDrivenAccessor().SetRebarShapeId(shapeId);
        }

        /// <summary>
        /// 获取平面钢筋的驱动线
        /// </summary>
        public static IList<Curve> ComputeDrivingCurves(this Rebar rebar)
        {
            return rebar.GetShapeDrivenAccessor().ComputeDrivingCurves();
        }

        /// <summary>
        /// 设置平面钢筋的阵列形式
        /// </summary>
        public static void SetLayoutAsNumberWithSpacing(this Rebar rebar, int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            // All five layout arguments are passed unchanged to the shape-driven accessor, which
            // performs the layout.
            rebar.GetShapeDrivenAccessor().SetLayoutAsNumberWithSpacing(numberOfBarPositions, spacing, barsOnNormalSide, includeFirstBar, includeLastBar);
        }
    }
}
