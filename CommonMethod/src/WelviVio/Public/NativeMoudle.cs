/*
 * Finds non-public static methods by name among the module-level methods of the first module of
 * the Revit API or Revit UI assembly, located through a type from each.
 */
using System.Reflection;
using System.Linq;

namespace WelviVio.Public
{
    public class NativeMoudle
    {
        public static System.Reflection.MethodInfo GetAPIMoudlerMethod(string name)
        {
            Module m = getAPIMoudle();
            var e = from item in m.GetMethods(BindingFlags.NonPublic | BindingFlags.Static) where item.Name == name select item;

            // The first method with that name is returned, so overloads are not told apart; the
            // result is null when none match.
            return e.Count() > 0 ? e.First() : null;
        }

        public static System.Reflection.MethodInfo GetUIMoudlerMethod(string name)
        {
            Module m = getUIMoudle();
            var e = from item in m.GetMethods(BindingFlags.NonPublic | BindingFlags.Static) where item.Name == name select item;

            return e.Count() > 0 ? e.First() : null;
        }

        internal static Module getAPIMoudle()
        {
            return typeof(Autodesk.Revit.DB.Document).Assembly.Modules.First();
        }

        internal static Module getUIMoudle()
        {
            return typeof(Autodesk.Revit.UI.UIDocument).Assembly.Modules.First();
        }
    }
}
