// Stand-in for RevitAddInUtility.dll and AdWindows.dll: one installed Revit, version 2019.
using System.Collections.Generic;

namespace Autodesk.RevitAddIns
{
    /// <summary>
    /// Reports one Revit 2019 whatever is installed, unlike the real utility.
    /// </summary>
    public enum RevitVersion { Revit2019 = 2 }

    public class RevitProduct
    {
        public RevitVersion Version { get; internal set; }
    }

    public static class RevitProductUtility
    {
        public static List<RevitProduct> GetAllInstalledRevitProducts()
        {
            return new List<RevitProduct> { new RevitProduct { Version = RevitVersion.Revit2019 } };
        }
    }
}

namespace Autodesk.Windows
{
    public class RibbonPanel
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class RibbonTab
    {
        public bool IsActive { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }
}
