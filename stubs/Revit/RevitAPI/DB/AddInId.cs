// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of an add-in.</summary>
    public class AddInId
    {
        private readonly Guid guid;

        public AddInId(Guid val)
        {
            guid = val;
        }

        public Guid GetGUID() => guid;
    }
}
