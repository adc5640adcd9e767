/*
 * Carries the tooltip text and media paths for one ribbon item, identified by tab, panel and item
 * name, and builds a lookup key from those three names.
 */
namespace WelviVio.Public
{
    public class HYRibbonItemToolTipData
    {
        public string TabTitle { get; set; }

        public string PanelTitle { get; set; }

        public string ItemName { get; set; }

        public string Content { get; set; }

        public string ExpandedContent { get; set; }

        public string ExpandedImage { get; set; }

        public string ExpandedVideo { get; set; }

        public string Shortcut { get; set; }

        public string IsProgressive { get; set; }

        public static string ConstructKey(string tabTitle, string panelTitle, string itemName)
        {
            // Joins the three names with underscores. Names that contain underscores can collide:
            // A_B, C, D and A, B_C, D both give A_B_C_D.
            return tabTitle + "_" + panelTitle + "_" + itemName;
        }

        public static string ConstructKey(HYRibbonItemToolTipData tooltipData)
        {
            // A null title adds nothing to the key because C# string concatenation treats null as
            // empty text.
            return ConstructKey(tooltipData.TabTitle, tooltipData.PanelTitle, tooltipData.ItemName);
        }
    }
}
