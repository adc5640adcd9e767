// Stand-in for Revit's API (RevitAPI.dll): export, print, save and open options, model paths, file info and document sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public enum FitDirectionType { Horizontal = 0, Vertical = 1 }
    public enum ImageFileType { BMP = 0, JPEGLossless = 1, PNG = 4, TARGA = 5, TIFF = 6 }
    public enum ImageResolution { DPI_72 = 0, DPI_300 = 2, DPI_600 = 3 }
    public enum ExportRange { CurrentView = 1, SetOfViews = 2 }
    public enum ZoomFitType { FitToPage = 0, Zoom = 1 }

    public class ImageExportOptions
    {
        private List<ElementId> viewsAndSheets = new List<ElementId>();

        public string FilePath { get; set; } = "";
        public FitDirectionType FitDirection { get; set; } = FitDirectionType.Horizontal;
        public ImageFileType HLRandWFViewsFileType { get; set; } = ImageFileType.PNG;
        public ImageResolution ImageResolution { get; set; } = ImageResolution.DPI_72;
        public bool ShouldCreateWebSite { get; set; }
        public ExportRange ExportRange { get; set; } = ExportRange.CurrentView;
        public ZoomFitType ZoomType { get; set; } = ZoomFitType.FitToPage;
        public int Zoom { get; set; } = 50;
        public int PixelSize { get; set; } = 512;

        public void SetViewsAndSheets(IList<ElementId> views) { viewsAndSheets = new List<ElementId>(views); }
        internal IList<ElementId> GetViewsAndSheets() { return new List<ElementId>(viewsAndSheets); }

        /// <summary>The file's extension for the image type.</summary>
        internal string Extension
        {
            get
            {
                switch (HLRandWFViewsFileType)
                {
                    case ImageFileType.BMP: return ".bmp";
                    case ImageFileType.PNG: return ".png";
                    case ImageFileType.TARGA: return ".tga";
                    case ImageFileType.TIFF: return ".tif";
                    default: return ".jpg";
                }
            }
        }
    }

    public enum NavisworksCoordinates { Shared = 1 }
    public enum NavisworksExportScope { Model = 0, View = 1 }
    public enum NavisworksParameters { All = 2 }

    public class NavisworksExportOptions
    {
        public NavisworksCoordinates Coordinates { get; set; } = NavisworksCoordinates.Shared;
        public NavisworksExportScope ExportScope { get; set; } = NavisworksExportScope.Model;
        public ElementId ViewId { get; set; } = ElementId.InvalidElementId;
        public NavisworksParameters Parameters { get; set; } = NavisworksParameters.All;
        public bool DivideFileIntoLevels { get; set; }
        public bool ExportElementIds { get; set; } = true;
        public bool ExportLinks { get; set; }
        public bool ExportParts { get; set; }
        public bool ExportRoomAsAttribute { get; set; }
        public bool ExportRoomGeometry { get; set; }
        public bool ExportUrls { get; set; }
        public bool FindMissingMaterials { get; set; }
        public bool ConvertElementProperties { get; set; }
    }

    public enum ACADVersion { Default = 0, R2007 = 3 }

    public class DWGExportOptions
    {
        public ACADVersion FileVersion { get; set; } = ACADVersion.Default;
    }

    public class PrintParameters
    {
        public bool MaskCoincidentLines { get; set; }
    }

    public class SaveOptions
    {
    }

    public class SaveAsOptions
    {
        internal bool OverwriteExistingFile { get; set; }
    }

    public enum DetachFromCentralOption { DoNotDetach = 0, DetachAndDiscardWorksets = 2, ClearTransmittedSaveAsNewCentral = 3 }

    public class OpenOptions
    {
        public DetachFromCentralOption DetachFromCentralOption { get; set; } = DetachFromCentralOption.DoNotDetach;
    }

    public abstract class ModelPath
    {
        internal ModelPath(string path) { Path = path ?? ""; }
        internal string Path { get; }
        public string CentralServerPath { get { return ""; } }
    }

    public class FilePath : ModelPath
    {
        public FilePath(string path) : base(path) { }
    }

    public static class ModelPathUtils
    {
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) { return path.Path; }
    }

    /// <summary>What a model file says about itself without being opened (the stand-in's files are all Revit 2019, not workshared).</summary>
    public class BasicFileInfo
    {
        private BasicFileInfo() { }

        public string Format { get; private set; }
        public string SavedInVersion { get; private set; }

        public static BasicFileInfo Extract(string file)
        {
            if (!File.Exists(file)) throw new Autodesk.Revit.Exceptions.ArgumentException("The file " + file + " does not exist.");
            string version = "2019";
            try { version = (string)JObject.Parse(File.ReadAllText(file))["Version"] ?? version; }
            catch (Newtonsoft.Json.JsonException) { throw new Autodesk.Revit.Exceptions.ArgumentException("The file " + file + " is not a model file."); }
            return new BasicFileInfo { Format = version, SavedInVersion = "Autodesk Revit " + version };
        }
    }

    public class DocumentSet : IEnumerable
    {
        private readonly List<Document> items = new List<Document>();
        internal bool Insert(Document document) { if (items.Contains(document)) return false; items.Add(document); return true; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
