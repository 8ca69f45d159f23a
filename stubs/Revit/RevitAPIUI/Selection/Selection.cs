// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// The selection of a document (kept per document, as Revit does).
    /// </summary>
    public class Selection
    {
        private static readonly ConditionalWeakTable<Document, List<ElementId>> selected = new ConditionalWeakTable<Document, List<ElementId>>();
        private readonly List<ElementId> ids;

        internal Selection(Document document)
        {
            ids = selected.GetValue(document, d => new List<ElementId>());
        }

        /// <summary>Ids of the selected elements.</summary>
        public ICollection<ElementId> GetElementIds() => new List<ElementId>(ids);

        /// <summary>Selects exactly these elements.</summary>
        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            ids.Clear();
            ids.AddRange(elementIds);
        }
    }
}
