using System.Linq;
using Autodesk.Revit.DB;

namespace QuabeNixExportZiShenBiao
{
    public partial class GenerateZishenbiao
    {
        /// <summary>The summed length (feet) of the group's model lines and arcs, its centre line.</summary>
        public static double GetGroupLineLength(Group group)
        {
            return group.GetMemberIds().Select(id => group.Document.GetElement(id)).OfType<ModelCurve>()
                .Sum(curve => curve.GeometryCurve.Length);
        }
    }
}
