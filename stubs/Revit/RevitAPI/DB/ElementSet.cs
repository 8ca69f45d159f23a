// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A set of elements.</summary>
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> items = new List<Element>();

        public bool Insert(Element element)
        {
            if (items.Contains(element))
            {
                return false;
            }
            items.Add(element);
            return true;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
