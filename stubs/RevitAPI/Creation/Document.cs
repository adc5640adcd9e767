// Stand-in for Revit's API (RevitAPI.dll): the document's creation factory (Autodesk.Revit.Creation):
// family instances, detail and model curves, groups, reference planes.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    /// <summary>What project and family documents can both create.</summary>
    public abstract class ItemFactoryBase
    {
        /// <summary>
        /// Placing an element here only records its symbol, level, host, view and location on a new
        /// element, while Revit also builds each instance's geometry from its family.
        /// </summary>
        internal ItemFactoryBase(Autodesk.Revit.DB.Document document) { this.document = document; }

        internal readonly Autodesk.Revit.DB.Document document;

        /// <summary>A family instance; its class follows the symbol (an annotation type gives an AnnotationSymbol).</summary>
        internal FamilyInstance Place(FamilySymbol symbol, Location location, Level level, Element host, View view, StructuralType structuralType)
        {
            document.CheckModifiable();
            if (symbol == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is null.");
            if (symbol.Document != document) throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is not in this document.");
            if (!symbol.IsActive) throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is not active.");
            FamilyInstance instance = symbol is AnnotationSymbolType ? new AnnotationSymbol() : new FamilyInstance();
            instance.TypeIdValue = symbol.Id;
            instance.CategoryName = symbol.CategoryName ?? symbol.Family?.CategoryName;
            instance.LocationValue = location;
            instance.LevelIdValue = level?.Id ?? host?.LevelIdValue ?? view?.LevelIdValue;
            instance.HostIdValue = host?.Id;
            instance.OwnerViewIdValue = view?.Id;
            instance.StructuralTypeValue = (int)structuralType;
            return document.AddElement(instance);
        }

        internal static Location PointAt(XYZ point, XYZ referenceDirection)
        {
            double rotation = referenceDirection == null ? 0 : System.Math.Atan2(referenceDirection.Y, referenceDirection.X);
            return new LocationPoint(point, rotation);
        }

        public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView)
        {
            return Place(symbol, PointAt(origin, null), null, null, specView, StructuralType.NonStructural);
        }

        public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            return Place(symbol, PointAt(location, referenceDirection), null, document.GetElement(reference), null, StructuralType.NonStructural);
        }

        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            if (view == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The view is null.");
            if (view.ViewType == ViewType.ThreeD) throw new Autodesk.Revit.Exceptions.ArgumentException("Detail curves cannot be drawn in a 3D view.");
            return (DetailCurve)CurveElement.Make(document, geometryCurve, null, view);
        }

        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            if (sketchPlane == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The sketch plane is null.");
            return (ModelCurve)CurveElement.Make(document, geometryCurve, sketchPlane, null);
        }

        /// <summary>Groups elements: a new GroupType and a Group at the members' box centre (bottom).</summary>
        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            document.CheckModifiable();
            var members = elementIds.Select(id => document.GetElement(id)).ToList();
            if (members.Count == 0 || members.Any(m => m == null))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements cannot be grouped.");
            bool detail = members.All(m => m.ViewSpecific);
            var category = detail ? BuiltInCategory.OST_IOSDetailGroups : BuiltInCategory.OST_IOSModelGroups;
            int n = document.Elements.OfType<GroupType>().Count() + 1;
            string name = (detail ? "Detail Group " : "Model Group ") + n;
            while (document.Elements.OfType<GroupType>().Any(t => t.Name == name)) name = (detail ? "Detail Group " : "Model Group ") + (++n);
            var type = document.AddElement(new GroupType { Name = name, CategoryName = category.ToString() });
            var boxes = members.Select(m => m.get_BoundingBox(null)).Where(b => b != null).ToList();
            XYZ origin = boxes.Count == 0 ? XYZ.Zero
                : new XYZ((boxes.Min(b => b.Min.X) + boxes.Max(b => b.Max.X)) / 2, (boxes.Min(b => b.Min.Y) + boxes.Max(b => b.Max.Y)) / 2, boxes.Min(b => b.Min.Z));
            var group = document.AddElement(new Group
            {
                TypeIdValue = type.Id, CategoryName = category.ToString(), LocationValue = new LocationPoint(origin, 0),
                OwnerViewIdValue = detail ? members[0].OwnerViewIdValue : null, LevelIdValue = members.Select(m => m.LevelIdValue).FirstOrDefault(l => l != null),
            });
            foreach (var m in members)
            {
                group.MemberIds.Add(m.Id);
                m.GroupIdValue = group.Id;
            }
            return group;
        }

        public ReferencePlane NewReferencePlane2(XYZ bubbleEnd, XYZ freeEnd, XYZ thirdPnt, View pView)
        {
            var cut = (freeEnd - bubbleEnd).CrossProduct(thirdPnt - bubbleEnd).CrossProduct(freeEnd - bubbleEnd);
            return ReferencePlane.Make(document, bubbleEnd, freeEnd, cut.IsZeroLength() ? XYZ.BasisZ : cut.Normalize(), pView);
        }
    }

    /// <summary>The creation factory of a project document (doc.Create).</summary>
    public partial class Document : ItemFactoryBase
    {
        internal Document(Autodesk.Revit.DB.Document document) : base(document) { }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            var level = document.ActiveView?.GenLevel ?? document.Elements.OfType<Level>().OrderBy(l => System.Math.Abs(l.Elevation - location.Z)).FirstOrDefault();
            return Place(symbol, PointAt(location, null), level, null, null, structuralType);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            return Place(symbol, PointAt(location, null), level, null, null, structuralType);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
        {
            return Place(symbol, PointAt(location, null), null, host, null, structuralType);
        }

        /// <summary>Places several instances; the ids of those made, in the order of the data.</summary>
        public ICollection<ElementId> NewFamilyInstances2(List<FamilyInstanceCreationData> dataList)
        {
            var ids = new List<ElementId>();
            foreach (var d in dataList)
            {
                FamilyInstance f = d.Curve != null
                    ? Place(d.Symbol, new LocationCurve(d.Curve), d.Level, d.Host, null, d.StructuralType)
                    : Place(d.Symbol, PointAt(d.Location, d.ReferenceDirection), d.Level, d.Host, d.View, d.StructuralType);
                if (d.RotateAngle != 0 && f.LocationValue is LocationPoint lp)
                    lp.Rotate(Line.CreateBound(d.Axis?.GetEndPoint(0) ?? lp.Point, d.Axis?.GetEndPoint(1) ?? lp.Point + XYZ.BasisZ), d.RotateAngle);
                ids.Add(f.Id);
            }
            return ids;
        }
    }

    /// <summary>The creation factory of a family document.</summary>
    public class FamilyItemFactory : ItemFactoryBase
    {
        /// <summary>
        /// Only the shared placement methods exist here, while Revit's family factory also creates
        /// extrusions, blends and other forms.
        /// </summary>
        internal FamilyItemFactory(Autodesk.Revit.DB.Document document) : base(document) { }
    }

    /// <summary>The data of one family instance for NewFamilyInstances2.</summary>
    public class FamilyInstanceCreationData
    {
        internal FamilyInstanceCreationData(XYZ location, FamilySymbol symbol, StructuralType structuralType) { Location = location; Symbol = symbol; StructuralType = structuralType; }
        /// <summary>
        /// This is the only public constructor, so Curve, Host, View and ReferenceDirection stay
        /// null and NewFamilyInstances2 always takes its point branch; Revit also has constructors
        /// for hosted, curve-driven and view placements.
        /// </summary>
        public FamilyInstanceCreationData(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) : this(location, symbol, structuralType) { Level = level; }

        internal XYZ Location { get; }
        internal Curve Curve { get; }
        internal FamilySymbol Symbol { get; }
        internal Level Level { get; }
        internal Element Host { get; }
        internal View View { get; }
        internal XYZ ReferenceDirection { get; }
        internal StructuralType StructuralType { get; }

        /// <summary>
        /// Revit exposes RotateAngle and Axis as public settable properties, but here code outside
        /// this assembly cannot set them.
        /// </summary>
        internal double RotateAngle { get; set; }
        internal Line Axis { get; set; }
    }
}
