/*
 * Builds a Revit ElementClassFilter for type T, such as FamilyInstance.
 */
using Autodesk.Revit.DB;
using System.Windows;


namespace Belrovik.UI.Check
{
    public class FilterUtility
    {
        public static ElementFilter ClassFilter<T>()
        {
            return new ElementClassFilter(typeof(T));
        }
    }
}
