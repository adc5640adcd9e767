using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace Belrovik.UI.Utils
{
    /// <summary>
    /// The document the review-tag commands work on, handed over by the command (CreateTagOperate)
    /// before it opens FormTagPropertySetting, so the form can read project information the
    /// command does not pass (the interchange names when a tag is edited).
    /// </summary>
    public static class DocUntil
    {
        /// <summary>The UI document set by the running command; null before any command set it.</summary>
        public static UIDocument UiDoc { get; private set; }

        /// <summary>The document of UiDoc, or null.</summary>
        public static Document Doc
        {
            get { return UiDoc == null ? null : UiDoc.Document; }
        }

        public static void SetUiDoc(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
        }

        /// <summary>
        /// A project-information parameter split on ASCII and full-width commas (as 道路名称 and
        /// 立交名称 are kept); empty when there is no document or no value.
        /// </summary>
        public static List<string> GetProjectInfoList(string paraName)
        {
            Document doc = Doc;
            if (doc == null || doc.ProjectInformation == null)
                return new List<string>();
            Parameter p = doc.ProjectInformation.LookupParameter(paraName);
            string value = p == null ? null : (p.AsString() ?? p.AsValueString());
            if (string.IsNullOrWhiteSpace(value))
                return new List<string>();
            return value.Split(',', '，').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
        }
    }
}
