// Stand-in for Revit's API (RevitAPI.dll): energy analysis (the detail model made from the document's spaces).
using Newtonsoft.Json;

namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// Create only stores the tier on a new element, while Revit computes the analytical model
    /// itself.
    /// </summary>
    public enum EnergyAnalysisDetailModelTier { NotComputed = 0, FirstLevelBoundaries = 1, SecondLevelBoundaries = 2, Final = 3 }

    public class EnergyAnalysisDetailModelOptions
    {
        public EnergyAnalysisDetailModelTier Tier { get; set; } = EnergyAnalysisDetailModelTier.Final;
    }

    public class EnergyAnalysisDetailModel : Element
    {
        [JsonProperty] internal EnergyAnalysisDetailModelTier Tier { get; set; }

        public static EnergyAnalysisDetailModel Create(Document document, EnergyAnalysisDetailModelOptions options)
        {
            document.CheckModifiable();
            return document.AddElement(new EnergyAnalysisDetailModel { Name = "Energy Analysis Detail Model", Tier = options.Tier });
        }
    }
}
