/*
 * Static helpers on the partial BradaDor class that read the boundary of a Revit room or MEP
 * space, as curves or as the elements behind each segment. Both boundary methods accept only a
 * Space or Room, query its segments with default SpatialElementBoundaryOptions and flatten every
 * loop into one list. The remaining helpers offset a point, build a plane from a planar face and
 * load a Revit link as an overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

namespace WelviVio.Revit
{
    public partial class BradaDor
    {
        public static Guid SanitaryGuid = new Guid("ED9E1F18-DE31-4209-93EA-9161CFC1C31B");
        /// <summary>
        /// 卫生间预处理字符
        /// </summary>
        public static string HYBathroomPre = "HYBathroom";

        /// <summary>
        /// 获取房间或者空间的边界曲线
        /// </summary>
        /// <param name="spaceOrRoom">房间或空间</param>
        public static List<Autodesk.Revit.DB.Curve> GetSpaceOrRoomBoundaryCurve(Element spaceOrRoom)
        {
            List<Autodesk.Revit.DB.Curve> curves = new List<Autodesk.Revit.DB.Curve>();
            IList<IList<Autodesk.Revit.DB.BoundarySegment>> boundarySegmentsArrArr = null;

            // Only Space and Room are handled; any other element returns null rather than an empty
            // list, so callers must check for null before iterating.
            if (spaceOrRoom is Autodesk.Revit.DB.Mechanical.Space)
            {
                boundarySegmentsArrArr = (spaceOrRoom as Autodesk.Revit.DB.Mechanical.Space).GetBoundarySegments(new Autodesk.Revit.DB.SpatialElementBoundaryOptions());
            }
            else if (spaceOrRoom is Autodesk.Revit.DB.Architecture.Room)
            {
                boundarySegmentsArrArr = (spaceOrRoom as Autodesk.Revit.DB.Architecture.Room).GetBoundarySegments(new Autodesk.Revit.DB.SpatialElementBoundaryOptions());
            }
            else
            {
                return null;
            }
            // Each outer entry is one closed loop. Flattening drops which curve came from which
            // loop, so a room with one hole and 4 + 4 segments yields 8 curves in a single list.
            // Null segments are skipped.
            foreach(var boundarySegmentsArr in boundarySegmentsArrArr )
            {
                foreach(var boundarySegment in boundarySegmentsArr )
                {
                    if (boundarySegment != null)
                    {
                        var cv = UnifiedModified.GetBoundarySegmentCurve(boundarySegment);
                        curves.Add(cv);
                    }
                }
            }
            return curves;
        }


        /// <summary>
        /// Resolves the element behind each segment through
        /// UnifiedModified.GetBoundarySegmentElement, using the room's own document. Unlike the
        /// curve version it does not skip null segments, so results follow segment order loop by
        /// loop.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> GetSpaceOrRoomBoundaryWall(Element spaceOrRoom)
        {
            List<Autodesk.Revit.DB.Element> elements = new List<Autodesk.Revit.DB.Element>();
            IList<IList<Autodesk.Revit.DB.BoundarySegment>> boundarySegmentsArrArr = null;
            if (spaceOrRoom is Autodesk.Revit.DB.Mechanical.Space)
            {
                boundarySegmentsArrArr = (spaceOrRoom as Autodesk.Revit.DB.Mechanical.Space).GetBoundarySegments(new Autodesk.Revit.DB.SpatialElementBoundaryOptions());
            }
            else if (spaceOrRoom is Autodesk.Revit.DB.Architecture.Room)
            {
                boundarySegmentsArrArr = (spaceOrRoom as Autodesk.Revit.DB.Architecture.Room).GetBoundarySegments(new Autodesk.Revit.DB.SpatialElementBoundaryOptions());
            }
            else
            {
                return null;
            }
            var doc = spaceOrRoom.Document;
            foreach (var boundarysegment in boundarySegmentsArrArr)
            {
                elements.AddRange(from segment in boundarysegment select UnifiedModified.GetBoundarySegmentElement(doc, segment));
            }

            return elements;
        }
		
		/// <summary>
		/// Adds a fixed positive X amount and a larger fixed negative Y amount, leaving Z
		/// unchanged. For example, the origin becomes about (0.2625, -0.6234, 0) in internal units.
		/// </summary>
		public static XYZ GetPointOffset(XYZ srcPt)
        {
            XYZ pt = XYZ.Zero;
            pt = srcPt.Add(0.262467191601049870 * XYZ.BasisX).Add(-0.62335958005249340 * XYZ.BasisY);
            return pt;
        }

        public static Plane CreatePlane(PlanarFace planarFace)
        {
            Plane plane = null;
            plane = Plane.CreateByNormalAndOrigin(planarFace.FaceNormal, planarFace.Origin);
            return plane;
        }

        /// <summary>
        /// RevitLinkOptions(true) requests a relative path. The new type is then set to Overlay, so
        /// it is not carried into models that link this one. This modifies the document, so it
        /// needs an open transaction.
        /// </summary>
        public static RevitLinkType GetRevitLinkType(Document doc, ExternalResourceReference resourceReference)
        {
            RevitLinkType revitLinkType = null;
            Autodesk.Revit.DB.LinkLoadResult linkLoadResult = RevitLinkType.Create(doc, resourceReference, new RevitLinkOptions(true));
            revitLinkType = doc.GetElement(linkLoadResult.ElementId) as RevitLinkType;
            revitLinkType.AttachmentType = AttachmentType.Overlay;
            return revitLinkType;
        }
    }
}
