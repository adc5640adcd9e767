/*
 * Chooses, and creates if needed, the line style for a device's protection-range circle based on
 * the device's category. Sprinklers, mechanical equipment and fire-alarm devices each map to their
 * own named style. The chosen style id is handed back through the constructor's out parameter, and
 * any other category yields null.
 */
namespace WelviVio.MEP
{
    using Autodesk.Revit.DB;
    public class DefinitionLineType
    {
        public DefinitionLineType()
        {
        }
        public DefinitionLineType(Document doc, Element elem, DetailCurve detailCurve, out ElementId detailLineStyleId)
        {
            ElementId toChangeLineStyleId = null;
            if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Sprinklers)
            {
                string newLineStyleName = "Hy_SprinklersProtectRangeLineStyle";
                toChangeLineStyleId = ReturnLineStyleId(doc, detailCurve, newLineStyleName);
            }
            else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
            {
                string newLineStyleName = "Hy_MechanicalEquipmentProtectRangeLineStyle";
                toChangeLineStyleId = ReturnLineStyleId(doc, detailCurve, newLineStyleName);
            }
            else if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_FireAlarmDevices)
            {
                string newLineStyleName = "Hy_FireAlarmDevicesProtectRangeLineStyle";
                toChangeLineStyleId = ReturnLineStyleId(doc, detailCurve, newLineStyleName);
            }
            detailLineStyleId = toChangeLineStyleId;
        }

        /// <summary>
        /// Searches the curve's allowed line styles by name. If the style is absent, it adds a
        /// subcategory of that name under Lines, regenerates so the new style appears among the
        /// curve's line-style ids, and searches again. It returns null only if the second search
        /// also misses.
        /// </summary>
        public static ElementId ReturnLineStyleId(Document doc, DetailCurve detailCurve, string newLineStyleName)
        {
            ElementId toChangeLineStyleId = null;
            foreach (ElementId elementId in detailCurve.GetLineStyleIds())
            {
                Element element = doc.GetElement(elementId);
                if (element.Name == newLineStyleName)
                {
                    toChangeLineStyleId = element.Id;
                    break;
                }
            }
            if (toChangeLineStyleId == null)
            {
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    // Like every SubTransaction in these files, this needs the caller's
                    // Transaction to be open. NewSubcategory is reached only after the first scan
                    // found no style of this name.
                    Category subcategory = doc.Settings.Categories.NewSubcategory(doc.Settings.Categories[BuiltInCategory.OST_Lines], newLineStyleName);
                    subTransaction.Commit();
                }
                doc.Regenerate();
                foreach (ElementId elementId in detailCurve.GetLineStyleIds())
                {
                    Element element = doc.GetElement(elementId);
                    if (element.Name == newLineStyleName)
                    {
                        toChangeLineStyleId = element.Id;
                        break;
                    }
                }
            }
            return toChangeLineStyleId;
        }
    }
}
