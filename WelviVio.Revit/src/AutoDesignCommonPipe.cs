/*
 * Selection filter with two modes, chosen by the constructor argument. With beDrainage true it
 * accepts pipe accessories whose family or type name contains 地漏, plumbing fixtures whose MEPModel
 * has a ConnectorManager, and sanitary pipes. With it false it accepts any plumbing fixture family
 * instance, and pipes of the OtherPipe or DomesticColdWater system types. Pipes count only when
 * BradaDor.isRiserPipe returns false.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class AutoDesignCommonPipe : ISelectionFilter
    {
        /// <summary>
        /// Starts in drainage mode, but the constructor always overwrites it.
        /// </summary>
        bool beDrainage = true;
        public AutoDesignCommonPipe(bool beDraining)
        {
            beDrainage = beDraining;
        }

        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                FamilyInstance fm = elem as FamilyInstance;
                // Built-in category ids are the integer values of BuiltInCategory, so the id casts
                // directly to the enum.
                BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (bic.Equals(BuiltInCategory.OST_PipeAccessory))
                {
                    // Outside drainage mode a matching accessory is not accepted here; it falls
                    // through to the fixture test and ends at false.
                    if (fm.Symbol.Family.Name.Contains("地漏") || fm.Symbol.Name.Contains("地漏"))
                    {
                        if (beDrainage)
                        {
                            return true;
                        }
                    }

                }
                if (bic.Equals(BuiltInCategory.OST_PlumbingFixtures))
                {
                    if (beDrainage)
                    {
                        if (fm.MEPModel.ConnectorManager != null)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                // Risers are left to AutoDesignRiserPipe, which takes the opposite branch of this
                // test.
                if (BradaDor.isRiserPipe(pipe) == false)
                {
                    HYPiping<Pipe> tmpPipe = new HYPiping<Pipe>(pipe);
                    // The system type is read from the connector at the pipe's start end, via
                    // HYPiping.
                    PipeSystemType type = tmpPipe.StartConnector.Connector.PipeSystemType;
                    if (beDrainage && type.Equals(PipeSystemType.Sanitary))
                    {
                        return true;
                    }

                    if ((!beDrainage) && (type.Equals(PipeSystemType.OtherPipe) || type.Equals(PipeSystemType.DomesticColdWater)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
