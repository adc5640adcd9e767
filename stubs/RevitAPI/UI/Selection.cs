// Stand-in for Revit's API (RevitAPIUI.dll): Autodesk.Revit.UI.Selection. The user's picks are read from
// standard input: element ids ("12" or "12 x y z" with the pick point in feet; several ids on one line,
// separated by spaces or commas, for multi-picks) or points "x y z"; an empty line cancels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// Only Element is defined in this stub, unlike Revit, whose ObjectType also has Face, Edge,
    /// PointOnElement and other pick kinds.
    /// </summary>
    public enum ObjectType { Element = 1 }

    /// <summary>
    /// Only Crossing is defined in this stub, unlike Revit, which also has Enclosing and
    /// Directional; PickBox ignores the style it is given.
    /// </summary>
    public enum PickBoxStyle { Crossing = 0 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public class PickedBox
    {
        internal PickedBox(XYZ min, XYZ max) { Min = min; Max = max; }
        /// <summary>The first corner picked (corners keep the order picked, as in Revit).</summary>
        public XYZ Min { get; }
        public XYZ Max { get; }
    }

    public class Selection
    {
        private readonly UIDocument uiDocument;
        private List<ElementId> selected = new List<ElementId>();

        internal Selection(UIDocument uiDocument) { this.uiDocument = uiDocument; }

        private Document Document { get { return uiDocument.Document; } }

        public ICollection<ElementId> GetElementIds() { return new List<ElementId>(selected); }

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            selected = elementIds.Where(id => Document.GetElement(id) != null).Distinct().ToList();
        }

        public Reference PickObject(ObjectType objectType, string statusPrompt) { return PickObject(objectType, null, statusPrompt); }

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            Prompt("PickObject", statusPrompt, "element id, optionally followed by the pick point x y z");
            while (true)
            {
                string[] tokens = ReadTokens();
                Element element = tokens.Length == 1 || tokens.Length == 4 ? Find(tokens[0]) : null;
                XYZ point = tokens.Length == 4 ? ParsePoint(tokens, 1) : null;
                if (element == null || (tokens.Length == 4 && point == null))
                {
                    Console.WriteLine("No element picked by \"" + string.Join(" ", tokens) + "\"; pick again.");
                    continue;
                }
                Reference reference = MakeReference(element, point);
                if (!Allows(selectionFilter, objectType, element, reference))
                {
                    Console.WriteLine("Element " + element.Id + " cannot be picked here; pick again.");
                    continue;
                }
                return reference;
            }
        }

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            return PickMany("PickObjects", statusPrompt).Select(e => MakeReference(e, null))
                .Where(r => Allows(selectionFilter, objectType, Document.GetElement(r.ElementId), r, true)).ToList();
        }

        public IList<Element> PickElementsByRectangle(ISelectionFilter filter, string statusPrompt)
        {
            return PickMany("PickElementsByRectangle", statusPrompt)
                .Where(e => Allows(filter, ObjectType.Element, e, null, true)).ToList();
        }

        public XYZ PickPoint(string statusPrompt)
        {
            Prompt("PickPoint", statusPrompt, "x y z in feet");
            // The typed point is returned as given, with any z, unlike Revit's PickPoint, which
            // gives a point on the active view's work plane.
            return ReadPoint(false, out _);
        }

        public PickedBox PickBox(PickBoxStyle style, string statusPrompt)
        {
            Prompt("PickBox", statusPrompt, "two corners: x y z, then x y z");
            XYZ first = ReadPoint(true, out XYZ second);
            return new PickedBox(first, second ?? ReadPoint(false, out _));
        }

        private static void Prompt(string kind, string statusPrompt, string expected)
        {
            Console.WriteLine("[" + kind + "] " + statusPrompt + " (" + expected + "; empty line cancels)");
        }

        /// <summary>Reads one line split at spaces and commas; an empty line or the end of input cancels.</summary>
        private static string[] ReadTokens()
        {
            string line = Console.In.ReadLine();
            string[] tokens = line == null ? new string[0] : line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length == 0) throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return tokens;
        }

        /// <summary>Reads a point "x y z" ("x y" lies at z = 0); with allowTwo a line may hold a second point.</summary>
        private static XYZ ReadPoint(bool allowTwo, out XYZ second)
        {
            second = null;
            while (true)
            {
                string[] tokens = ReadTokens();
                if (tokens.Length == 6 && allowTwo)
                {
                    XYZ a = ParsePoint(tokens, 0);
                    second = ParsePoint(tokens, 3);
                    if (a != null && second != null) return a;
                    second = null;
                }
                XYZ p = tokens.Length == 3 ? ParsePoint(tokens, 0) : tokens.Length == 2 ? ParsePoint(new[] { tokens[0], tokens[1], "0" }, 0) : null;
                if (p != null) return p;
                Console.WriteLine("Not a point: \"" + string.Join(" ", tokens) + "\"; type x y z.");
            }
        }

        private static XYZ ParsePoint(string[] tokens, int start)
        {
            var v = new double[3];
            for (int i = 0; i < 3; i++)
                if (!double.TryParse(tokens[start + i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return null;
            return new XYZ(v[0], v[1], v[2]);
        }

        private Element Find(string token)
        {
            return int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) ? Document.GetElement(new ElementId(id)) : null;
        }

        /// <summary>One line of ids; unknown ids are reported and left out.</summary>
        private List<Element> PickMany(string kind, string statusPrompt)
        {
            Prompt(kind, statusPrompt, "element ids separated by spaces or commas");
            var picked = new List<Element>();
            foreach (string token in ReadTokens())
            {
                Element element = Find(token);
                if (element == null) Console.WriteLine("No element with id " + token + "; left out.");
                else if (!picked.Contains(element)) picked.Add(element);
            }
            return picked;
        }

        private static Reference MakeReference(Element element, XYZ point)
        {
            if (point == null)
            {
                if (element.Location is LocationPoint lp) point = lp.Point;
                else if (element.Location is LocationCurve lc && lc.Curve != null) point = lc.Curve.Evaluate(0.5, true);
            }
            return new Reference(element) { GlobalPoint = point };
        }

        private static bool Allows(ISelectionFilter filter, ObjectType objectType, Element element, Reference reference, bool report = false)
        {
            bool allowed = filter == null || (filter.AllowElement(element)
                && (objectType == ObjectType.Element || reference == null || filter.AllowReference(reference, reference.GlobalPoint)));
            if (!allowed && report) Console.WriteLine("Element " + element.Id + " cannot be picked here; left out.");
            return allowed;
        }
    }
}
