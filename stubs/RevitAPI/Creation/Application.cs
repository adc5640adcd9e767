// Stand-in for Revit's API (RevitAPI.dll): Autodesk.Revit.Creation.Application, the factory of category sets, element sets and bindings.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application() { }

        public CategorySet NewCategorySet() { return new CategorySet(); }
        public ElementSet NewElementSet() { return new ElementSet(); }
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) { return new InstanceBinding(categorySet); }
        public TypeBinding NewTypeBinding(CategorySet categorySet) { return new TypeBinding(categorySet); }
    }
}
