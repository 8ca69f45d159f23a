// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A category of elements.</summary>
    public class Category
    {
        internal Category(BuiltInCategory category, string name)
        {
            Id = new ElementId(category);
            Name = name;
        }

        public ElementId Id { get; }

        public string Name { get; }
    }
}
