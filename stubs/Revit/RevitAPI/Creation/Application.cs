// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    /// <summary>Creates objects that are not elements.</summary>
    public class Application
    {
        internal Application()
        {
        }

        public CategorySet NewCategorySet() => new CategorySet();

        public TypeBinding NewTypeBinding(CategorySet categorySet) => new TypeBinding(categorySet);

        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
    }
}
