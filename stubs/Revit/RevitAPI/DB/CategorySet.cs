// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A set of categories.</summary>
    public class CategorySet : IEnumerable
    {
        private readonly List<Category> items = new List<Category>();

        public bool Insert(Category category)
        {
            if (Contains(category))
            {
                return false;
            }
            items.Add(category);
            return true;
        }

        public bool Contains(Category category) => items.Any(c => c?.Id == category?.Id);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
