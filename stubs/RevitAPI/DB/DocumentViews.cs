// Stand-in for Revit's API (RevitAPI.dll): the document's application, parameter bindings, units, exports, save-as and close.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private Autodesk.Revit.ApplicationServices.Application application;
        private Units units;

        /// <summary>The application the document is open in (the session's one).</summary>
        public Autodesk.Revit.ApplicationServices.Application Application
        {
            get
            {
                if (application == null) Application = Autodesk.Revit.ApplicationServices.Application.Current;
                return application;
            }
            internal set
            {
                application = value;
                value.Register(this);
            }
        }

        internal void ClearPathName() { PathName = ""; }

        public BindingMap ParameterBindings { get { return new BindingMap(this); } }

        public Units GetUnits() { return units ?? (units = new Units(UnitSystem.Metric)); }
        internal void SetUnits(Units units) { this.units = units; }

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && (options == null || !options.OverwriteExistingFile))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The file " + filepath + " already exists.");
            SaveAs(filepath);
        }

        public bool Close() { return Close(true); }

        public bool Close(bool saveModified)
        {
            if (ActiveTransaction != null)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document has an open transaction.");
            // This stub saves whenever the file exists on disk, while Revit's Close(true) saves
            // only a document that was modified.
            if (saveModified && !string.IsNullOrEmpty(PathName) && File.Exists(PathName)) Save();
            application?.Unregister(this);
            return true;
        }

        #region exports

        /// <summary>How Revit (Chinese) names a view's kind in exported file names.</summary>
        private static string ViewKindLabel(View view)
        {
            switch (view.ViewType)
            {
                case ViewType.FloorPlan: return "楼层平面";
                case ViewType.CeilingPlan: return "天花板平面";
                case ViewType.EngineeringPlan: return "结构平面";
                case ViewType.AreaPlan: return "面积平面";
                case ViewType.ThreeD: return "三维视图";
                case ViewType.Section: return "剖面";
                case ViewType.Elevation: return "立面";
                case ViewType.Detail: return "详图视图";
                case ViewType.DraftingView: return "绘图视图";
                case ViewType.DrawingSheet: return "图纸";
                case ViewType.Legend: return "图例";
                default: return "视图";
            }
        }

        /// <summary>The curves a view shows, flattened to lines: model elements and those the view owns, not hidden in it.</summary>
        private List<Tuple<XYZ, XYZ>> ViewLines(View view)
        {
            var lines = new List<Tuple<XYZ, XYZ>>();
            foreach (var e in Elements)
            {
                if (e is View || e.IsHidden(view) || (e.ViewSpecific && e.OwnerViewId != view.Id)) continue;
                if (e.Category != null && view.GetCategoryHidden(e.Category.Id)) continue;
                if (e.Location is LocationCurve lc)
                {
                    var pts = lc.Curve.Tessellate();
                    for (int i = 1; i < pts.Count; i++) lines.Add(Tuple.Create(pts[i - 1], pts[i]));
                }
                else if (e.Location is LocationPoint lp)
                {
                    var p = lp.Point;
                    lines.Add(Tuple.Create(p - new XYZ(0.5, 0, 0), p + new XYZ(0.5, 0, 0)));
                    lines.Add(Tuple.Create(p - new XYZ(0, 0.5, 0), p + new XYZ(0, 0.5, 0)));
                }
            }
            return lines;
        }

        /// <summary>
        /// Draws each view (its elements' curves, seen from above) into an image file. A set of views gives one file
        /// per view, named "FilePath - view kind - view name.ext"; the current view goes to FilePath itself.
        /// </summary>
        public void ExportImage(ImageExportOptions options)
        {
            string ext = options.Extension;
            string basePath = options.FilePath ?? "";
            if (string.Equals(Path.GetExtension(basePath), ext, StringComparison.OrdinalIgnoreCase)) basePath = basePath.Substring(0, basePath.Length - ext.Length);
            var targets = new List<Tuple<View, string>>();
            if (options.ExportRange == ExportRange.SetOfViews)
            {
                foreach (var id in options.GetViewsAndSheets())
                {
                    var view = GetElement(id) as View;
                    if (view == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element " + id + " is not a view.");
                    targets.Add(Tuple.Create(view, basePath + " - " + ViewKindLabel(view) + " - " + view.Name + ext));
                }
            }
            else
            {
                if (ActiveView == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document has no active view.");
                targets.Add(Tuple.Create(ActiveView, basePath + ext));
            }

            foreach (var t in targets)
            {
                var lines = ViewLines(t.Item1);
                double minX = lines.Count == 0 ? 0 : lines.Min(l => Math.Min(l.Item1.X, l.Item2.X)), maxX = lines.Count == 0 ? 1 : lines.Max(l => Math.Max(l.Item1.X, l.Item2.X));
                double minY = lines.Count == 0 ? 0 : lines.Min(l => Math.Min(l.Item1.Y, l.Item2.Y)), maxY = lines.Count == 0 ? 1 : lines.Max(l => Math.Max(l.Item1.Y, l.Item2.Y));
                double w = Math.Max(maxX - minX, 1e-6), h = Math.Max(maxY - minY, 1e-6);
                int size = Math.Max(16, options.PixelSize);
                int width = options.FitDirection == FitDirectionType.Horizontal ? size : Math.Max(16, (int)(size * w / h));
                int height = options.FitDirection == FitDirectionType.Vertical ? size : Math.Max(16, (int)(size * h / w));
                double scale = Math.Min((width - 8) / w, (height - 8) / h);
                using (var bmp = new Bitmap(width, height))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(System.Drawing.Color.White);
                    foreach (var l in lines)
                        g.DrawLine(Pens.Black, (float)(4 + (l.Item1.X - minX) * scale), (float)(height - 4 - (l.Item1.Y - minY) * scale),
                            (float)(4 + (l.Item2.X - minX) * scale), (float)(height - 4 - (l.Item2.Y - minY) * scale));
                    string dir = Path.GetDirectoryName(Path.GetFullPath(t.Item2));
                    if (!Directory.Exists(dir)) throw new Autodesk.Revit.Exceptions.ArgumentException("The folder " + dir + " does not exist.");
                    bmp.Save(t.Item2, ext == ".png" ? ImageFormat.Png : ext == ".bmp" ? ImageFormat.Bmp : ext == ".tif" ? ImageFormat.Tiff : ImageFormat.Jpeg);
                }
            }
        }

        /// <summary>Writes "folder/name.nwc": the exported elements (id, class, category, name), one a line.</summary>
        public void Export(string folder, string name, NavisworksExportOptions options)
        {
            if (!Directory.Exists(folder)) throw new Autodesk.Revit.Exceptions.ArgumentException("The folder " + folder + " does not exist.");
            var view = options.ExportScope == NavisworksExportScope.View ? GetElement(options.ViewId) as View : null;
            if (options.ExportScope == NavisworksExportScope.View && view == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The export's ViewId is not a view.");
            var sb = new StringBuilder();
            foreach (var e in Elements.Where(e => !(e is View) && !(e is SharedParameterElement) && (view == null || !e.IsHidden(view))))
                sb.Append(e.Id.IntegerValue + "\t" + e.GetType().Name + "\t" + (e.Category?.Name ?? "") + "\t" + e.Name + "\n");
            File.WriteAllText(Path.Combine(folder, name + ".nwc"), sb.ToString(), Encoding.UTF8);
        }

        /// <summary>Writes the views as drawing files (plain DXF text: the views' curves as LINEs), one per view.</summary>
        public bool Export(string folder, string name, ICollection<ElementId> views, DWGExportOptions options)
        {
            if (!Directory.Exists(folder)) throw new Autodesk.Revit.Exceptions.ArgumentException("The folder " + folder + " does not exist.");
            foreach (var id in views)
            {
                var view = GetElement(id) as View;
                if (view == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The element " + id + " is not a view.");
                var sb = new StringBuilder("0\nSECTION\n2\nENTITIES\n");
                Func<double, string> f = d => (d * 304.8).ToString("0.###", CultureInfo.InvariantCulture);
                foreach (var l in ViewLines(view))
                    sb.Append("0\nLINE\n8\n0\n10\n" + f(l.Item1.X) + "\n20\n" + f(l.Item1.Y) + "\n30\n" + f(l.Item1.Z)
                        + "\n11\n" + f(l.Item2.X) + "\n21\n" + f(l.Item2.Y) + "\n31\n" + f(l.Item2.Z) + "\n");
                sb.Append("0\nENDSEC\n0\nEOF\n");
                string file = views.Count == 1 ? name : name + "-" + ViewKindLabel(view) + "-" + view.Name;
                File.WriteAllText(Path.Combine(folder, file + ".dwg"), sb.ToString(), Encoding.ASCII);
            }
            return true;
        }

        #endregion
    }
}
