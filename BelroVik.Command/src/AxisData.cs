/*
 * Holds one axis record: a type string plus start, end and on-arc points, each kept as a list of
 * strings.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BelroVik.Command
{
    public class AxisData 
    {
        public string type { get; set; }
        public List<string> start { get; set; }
        public List<string> end { get; set; }
        public List<string> ptOnArc { get; set; }
    }
}
