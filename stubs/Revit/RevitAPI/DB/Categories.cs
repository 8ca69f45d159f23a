// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The categories of a document.</summary>
    public class Categories
    {
        private readonly Dictionary<BuiltInCategory, Category> categories = new Dictionary<BuiltInCategory, Category>();

        internal Categories()
        {
            Add(BuiltInCategory.OST_Conduit, "Conduits");
            Add(BuiltInCategory.OST_CableTray, "Cable Trays");
            Add(BuiltInCategory.OST_ConduitFitting, "Conduit Fittings");
            Add(BuiltInCategory.OST_CableTrayFitting, "Cable Tray Fittings");
        }

        public Category get_Item(BuiltInCategory category) => categories.TryGetValue(category, out var result) ? result : null;

        private void Add(BuiltInCategory category, string name) => categories[category] = new Category(category, name);
    }

    /// <summary>Settings of a document.</summary>
    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }
}
