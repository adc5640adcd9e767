// Stand-in for Revit's API (RevitAPI.dll): the common element classes (levels, families, instances,
// annotation, links, …).
using Newtonsoft.Json;

namespace Autodesk.Revit.DB
{
    public partial class Level : Element
    {
    }

    public partial class Material : Element
    {
    }

    public partial class RevitLinkInstance : Element
    {
    }
}
