/*
 * Provides the pipe and duct selection filters used with Revit's interactive picking, one
 * ISelectionFilter class per rule. Most decide in AllowElement by element class, built-in
 * category, family-name text or endpoint geometry. All but PipeAndDuctFilter refuse every
 * sub-element reference. Riser tests compare the X and Y of a curve's two endpoints, horizontal
 * tests compare their Z, and shape tests read the start connector through HYPiping and BradaDor.
 * PipeAndDuctFilter alone keeps state: AllowElement records a picked link instance, and
 * AllowReference then resolves references inside that linked document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;

namespace WelviVio.Revit
{
    public class RiserPipeFilter : ISelectionFilter
    {
        /// <summary>
        /// Treats a pipe as a riser when its two location endpoints differ by under 0.0001 in both
        /// X and Y, whatever its Z span. For example, endpoints (5, 3, 0) and (5, 3, 12) give X and
        /// Y differences of 0 and pass, while (5, 3, 0) and (5.01, 3, 12) fail on X.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                double x = (pipe.Location as LocationCurve).Curve.GetHYEndPoint(0).X - (pipe.Location as LocationCurve).Curve.GetHYEndPoint(1).X;
                double y = (pipe.Location as LocationCurve).Curve.GetHYEndPoint(0).Y - (pipe.Location as LocationCurve).Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(x) < 0.0001 && Math.Abs(y) < 0.0001)    //立管
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returning false refuses face, edge and point picks, so only whole elements accepted by
        /// AllowElement can be selected.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    /// <summary>
    /// Horizontal here means "not a riser" as decided by BradaDor.isRiserPipe, so sloped pipes
    /// are accepted too.
    /// </summary>
    public class HoriPipeFilter : ISelectionFilter
    {
        /// <summary>
        /// The decision rests entirely on BradaDor.isRiserPipe rather than on the endpoint test
        /// used by RiserPipeFilter; every non-pipe element is rejected.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                if (!BradaDor.isRiserPipe(pipe))    //平管
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class RiserDuctFilter : ISelectionFilter
    {
        /// <summary>
        /// Applies the same endpoint X and Y test as RiserPipeFilter to ducts. The location curve
        /// is read once, and each endpoint is fetched twice.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                Duct duct = elem as Duct;
                LocationCurve locationCurve = duct.Location as LocationCurve;
                double x = locationCurve.Curve.GetHYEndPoint(0).X - locationCurve.Curve.GetHYEndPoint(1).X;
                double y = locationCurve.Curve.GetHYEndPoint(0).Y - locationCurve.Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(x) < 0.0001 && Math.Abs(y) < 0.0001)    //立管
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class DuctFilter : ISelectionFilter
    {
        /// <summary>
        /// Accepts any duct regardless of orientation or shape.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class PipeTagFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Mechanical equipment is matched by category and pipes by class, so an element in
            // either group passes.
            if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
            {
                return true;
            }
            else if (elem is Pipe)
            {
                return true;
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class DuctTagFilter: ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Duct terminals are matched by category only, without the FamilyInstance check that
            // DuctTerminalFilter makes.
            if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctTerminal)
            {
                return true;
            }
            else if (elem is Duct)
            {
                return true;
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class SpecificDuctFilter: ISelectionFilter
    {
        /// <summary>
        /// Ids of the ducts that may be picked, set by the caller before picking. A null or empty
        /// list makes every duct unpickable.
        /// </summary>
        public List<ElementId> ElementIdList { get; set; }
        public bool AllowElement(Element elem)
        {
            if (!(elem is Duct))
            {
                return false;
            }
            else
            {
                if (ElementIdList == null || ElementIdList.Count < 1)
                {
                    return false;
                }
                // Linear scan comparing integer id values, so a list of n ids costs up to n
                // comparisons per candidate; duplicate ids change nothing.
                foreach(ElementId id in ElementIdList)
                {
                    if (id.IntegerValue == elem.Id.IntegerValue)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class HorizonDuctFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                Duct duct = elem as Duct;
                LocationCurve locationCurve = duct.Location as LocationCurve;
                // A duct counts as horizontal when the absolute Z difference between its endpoints
                // is below 0.0032808398950131233 in model units. Endpoints at Z 10.0 and 10.002
                // differ by 0.002 and pass, while a slope to 10.01 fails.
                double pipeHeight = locationCurve.Curve.GetHYEndPoint(0).Z - locationCurve.Curve.GetHYEndPoint(1).Z;
                if (Math.Abs(pipeHeight) < 0.0032808398950131233)    //水平管
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class NRDuctFilter : ISelectionFilter
    {
        /// <summary>
        /// Acts as the complement of RiserDuctFilter among ducts: sloped and horizontal ducts pass,
        /// and only ducts whose endpoints share X and Y within 0.0001 are refused.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                Duct duct = elem as Duct;
                LocationCurve locationCurve = duct.Location as LocationCurve;
                double x = locationCurve.Curve.GetHYEndPoint(0).X - locationCurve.Curve.GetHYEndPoint(1).X;
                double y = locationCurve.Curve.GetHYEndPoint(0).Y - locationCurve.Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(x) < 0.0001 && Math.Abs(y) < 0.0001)    //立管
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class DuctTerminalFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Checks for a FamilyInstance first, then casts the category id to BuiltInCategory for
            // the comparison.
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_DuctTerminal)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class DuctAndTerminalFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Ducts pass by class alone, and terminals pass by FamilyInstance plus category.
            if (elem is Duct)
            {
                return true;
            }
            if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_DuctTerminal)
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class DuctSpecifiedFilter: ISelectionFilter
    {
        /// <summary>
        /// Reads the shape name of the duct's start connector through HYPiping and BradaDor. Only
        /// the three names "矩形", "圆形" and "椭圆形" are accepted; any other returned text rejects the
        /// duct.
        /// </summary>
        public bool AllowElement(Element ele)
        {
            if (ele is Duct)
            {
                Duct duct = ele as Duct;
                HYPiping<Duct> pipe = new HYPiping<Duct>(duct);
                string sharp = BradaDor.GetConnectorSharpName(pipe.StartConnector.Connector);
                if (sharp == "矩形" || sharp == "圆形" || sharp == "椭圆形")
                {
                    return true;
                }
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class RectDuctFilter: ISelectionFilter
    {
        /// <summary>
        /// Uses the same connector-shape lookup as DuctSpecifiedFilter, narrowed to the single name
        /// "矩形".
        /// </summary>
        public bool AllowElement(Element ele)
        {
            if (ele is Duct)
            {
                Duct duct = ele as Duct;
                HYPiping<Duct> pipe = new HYPiping<Duct>(duct);
                string sharp = BradaDor.GetConnectorSharpName(pipe.StartConnector.Connector);
                if (sharp == "矩形")
                {
                    return true;
                }
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class RectDuctAndTerminalsFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                Duct duct = elem as Duct;
                HYPiping<Duct> pipe = new HYPiping<Duct>(duct);
                LocationCurve locationCurve = duct.Location as LocationCurve;
                // Uses GetEndPoint directly, with a tolerance twice the HorizonDuctFilter constant
                // (about 0.00656). A Z difference of 0.005 passes here but fails
                // HorizonDuctFilter. The shape check runs only for ducts that pass this test.
                if (Math.Abs(locationCurve.Curve.GetEndPoint(0).Z - locationCurve.Curve.GetEndPoint(1).Z) < 0.0032808398950131233 * 2)    //水平管
                {
                    string sharp = BradaDor.GetConnectorSharpName(pipe.StartConnector.Connector);
                    if (sharp == "矩形")
                    {
                        return true;
                    }
                }
            }
            else if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_DuctTerminal)
                {
                    FamilyInstance fam = elem as FamilyInstance;
                    // For terminals, the shape comes from the connector that
                    // BradaDor.GetElementConnector returns for the HVAC domain, and it is compared
                    // against the same "矩形" name.
                    Connector connector = BradaDor.GetElementConnector(Domain.DomainHvac,fam);
                    string sharp = BradaDor.GetConnectorSharpName(connector);
                    if (sharp == "矩形")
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

    public class HorizonDuctAndTerminalFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is Duct)
            {
                Duct duct = elem as Duct;
                LocationCurve locationCurve = duct.Location as LocationCurve;
                // Uses the same doubled Z tolerance as RectDuctAndTerminalsFilter but has no shape
                // check; any duct terminal instance passes.
                if (Math.Abs(locationCurve.Curve.GetEndPoint(0).Z - locationCurve.Curve.GetEndPoint(1).Z) < 0.0032808398950131233 * 2)    //水平管
                {
                    return true;
                }
            }
            else if (elem is FamilyInstance)
            {
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_DuctTerminal)
                {
                    return true;
                }
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class GivenDuctFilter : ISelectionFilter
    {
        /// <summary>
        /// Holds the duct given at construction; AllowElement compares every candidate's id against
        /// it.
        /// </summary>
        Duct conDuct = null;
        public GivenDuctFilter(Duct duct)
        {
            conDuct = duct;
        }
        public bool AllowElement(Element elem)
        {
            // Only the constructor-supplied duct can match, so at most one element passes this
            // filter.
            if (elem is Duct && elem.Id == conDuct.Id)
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class DuctAccessoryFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Uses a category-only test, so an element of any class in the duct accessory category
            // qualifies.
            BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
            if (category == BuiltInCategory.OST_DuctAccessory)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class PipeAccessoryFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Uses the same category-only test, here for pipe accessories.
            BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
            if (category == BuiltInCategory.OST_PipeAccessory)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class PipeAndFixturesFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Pipes pass at once; family instances are then checked by category.
            if (elem is Pipe)
                return true;
            if(elem is FamilyInstance)
            {
                FamilyInstance fam = elem as FamilyInstance;
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if(category== BuiltInCategory.OST_PlumbingFixtures)
                {
                    // A plumbing fixture qualifies only if its MEP model has a non-null connector
                    // manager.
                    if (fam.MEPModel.ConnectorManager != null)
                    {
                        return true;
                    }
                }
                if(category == BuiltInCategory.OST_PipeAccessory)
                {
                    // Pipe accessories qualify only when their family name contains "地漏" or "清扫口".
                    // This is a substring test, so longer names containing either text also pass.
                    if(fam.Symbol.Family.Name.Contains("地漏") || fam.Symbol.Family.Name.Contains("清扫口"))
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

    public class FixturesFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Unlike PipeAndFixturesFilter, plumbing fixtures pass here without any connector
            // check. Pipe accessories keep the same family-name test.
            if (elem is FamilyInstance)
            {
                FamilyInstance fam = elem as FamilyInstance;
                BuiltInCategory category = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if (category == BuiltInCategory.OST_PlumbingFixtures)
                {
                    return true;
                }
                if (category == BuiltInCategory.OST_PipeAccessory)
                {
                    if (fam.Symbol.Family.Name.Contains("地漏") || fam.Symbol.Family.Name.Contains("清扫口"))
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


    public class HoriDuctAndPipeFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Pipes are judged by BradaDor.isRiserPipe, while ducts use the local endpoint X and Y
            // test with tolerance 0.0001, so the two kinds follow different rules.
            if (elem is Pipe)
            {
                Pipe pipe = elem as Pipe;
                if (!BradaDor.isRiserPipe(pipe))    //平管
                {
                    return true;
                }
            }
            else if (elem is Duct)
            {
                Duct duct = elem as Duct;
                LocationCurve locationCurve = duct.Location as LocationCurve;
                double x = locationCurve.Curve.GetHYEndPoint(0).X - locationCurve.Curve.GetHYEndPoint(1).X;
                double y = locationCurve.Curve.GetHYEndPoint(0).Y - locationCurve.Curve.GetHYEndPoint(1).Y;
                if (Math.Abs(x) < 0.0001 && Math.Abs(y) < 0.0001)    //立管
                    return false;
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }

    public class DuctAndPipeFilter: ISelectionFilter
    {
        /// <summary>
        /// Accepts pipes and ducts by class, with no geometry check.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe)
            {
                return true;
            }
            else if (elem is Duct)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
    public class PipeAndDuctFilter : ISelectionFilter
    {
        /// <summary>
        /// Shared by both methods: set when AllowElement sees a link instance and never cleared.
        /// Once any link instance has been offered, every later reference is resolved against the
        /// last link instance seen.
        /// </summary>
        bool linked = false;
        RevitLinkInstance curInstance = null;
        public bool AllowElement(Element elem)
        {
            if (elem is Pipe || elem is Duct)
            {
                return true;
            }
            else if (elem is RevitLinkInstance)
            {
                linked = true;
                curInstance = elem as RevitLinkInstance;
                return true;
            }
            return false;
        }

        /// <summary>
        /// With no recorded link, every reference is accepted. With one, the reference's
        /// LinkedElementId is looked up in that link's document, and only a pipe or duct found
        /// there is accepted. This relies on AllowElement having seen the link instance first.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            if (linked)
            {
                if (curInstance == null)
                {
                    return false;
                }
                Document doc = curInstance.GetLinkDocument();
                Element ele = doc.GetElementById(reference.LinkedElementId);
                if (ele is Pipe || ele is Duct)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
