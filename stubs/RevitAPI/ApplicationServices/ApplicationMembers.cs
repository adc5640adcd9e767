// Stand-in for Revit's API (RevitAPI.dll): the application's shared-parameter file, documents, creation factory, language and background.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType { English_USA = 0, Chinese_Simplified = 6 }

    public partial class Application
    {
        private static Application current;
        private readonly List<Document> documents = new List<Document>();
        private Autodesk.Revit.Creation.Application create;

        public Application() { current = this; }

        /// <summary>The session's application (the one last made, or a new one): the application of every document.</summary>
        internal static Application Current { get { return current ?? (current = new Application()); } }

        internal void Register(Document document) { if (!documents.Contains(document)) documents.Add(document); }
        internal void Unregister(Document document) { documents.Remove(document); }

        /// <summary>The shared-parameter file the session uses; empty until set.</summary>
        public string SharedParametersFilename { get; set; } = "";

        /// <summary>Reads the shared-parameter file named by SharedParametersFilename; null when none is set, it is
        /// missing, or its lines are not in the shared-parameter format.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename)) return null;
            return DefinitionFile.Read(SharedParametersFilename);
        }

        public Autodesk.Revit.Creation.Application Create { get { return create ?? (create = new Autodesk.Revit.Creation.Application()); } }

        public DocumentSet Documents
        {
            get
            {
                var set = new DocumentSet();
                foreach (var d in documents) set.Insert(d);
                return set;
            }
        }

        /// <summary>The user-interface language: the product runs in a Chinese Revit.</summary>
        public LanguageType Language { get { return LanguageType.Chinese_Simplified; } }
        public Color BackgroundColor { get; set; } = new Color(255, 255, 255);

        public Document NewProjectDocument(UnitSystem unitSystem)
        {
            var doc = new Document { Title = "项目1" };
            doc.SetUnits(new Units(unitSystem));
            doc.Application = this;
            return doc;
        }

        /// <summary>A new project from a template (a model file of the stand-in): its contents, without its path.</summary>
        public Document NewProjectDocument(string templateFileName)
        {
            if (!File.Exists(templateFileName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The template file " + templateFileName + " does not exist.");
            var doc = Document.Load(templateFileName);
            doc.ClearPathName();
            doc.Title = "项目1";
            doc.Application = this;
            return doc;
        }
    }
}
