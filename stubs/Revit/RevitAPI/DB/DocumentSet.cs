// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A set of documents.</summary>
    public class DocumentSet : IEnumerable
    {
        private readonly List<Document> items = new List<Document>();

        public int Size => items.Count;

        public bool Insert(Document document)
        {
            if (items.Contains(document))
            {
                return false;
            }
            items.Add(document);
            return true;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
