// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// The selection of a document; nobody selects anything in the stand-in, so it is empty.
    /// </summary>
    public class Selection
    {
        internal Selection()
        {
        }

        /// <summary>
        /// The ids of the selected elements.
        /// </summary>
        public ICollection<ElementId> GetElementIds() => new List<ElementId>();
    }
}
