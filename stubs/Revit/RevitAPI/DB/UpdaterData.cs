// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>What an updater is told about the changes.</summary>
    public class UpdaterData
    {
        private readonly Document document;
        private readonly ICollection<ElementId> added;
        private readonly ICollection<ElementId> modified;

        internal UpdaterData(Document document, ICollection<ElementId> added, ICollection<ElementId> modified)
        {
            this.document = document;
            this.added = added;
            this.modified = modified;
        }

        public Document GetDocument() => document;

        public ICollection<ElementId> GetAddedElementIds() => added;

        public ICollection<ElementId> GetModifiedElementIds() => modified;
    }
}
