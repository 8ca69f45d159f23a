// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of an updater: its add-in and a Guid.</summary>
    public class UpdaterId : IEquatable<UpdaterId>
    {
        private readonly AddInId addInId;
        private readonly Guid guid;

        public UpdaterId(AddInId addInId, Guid guid)
        {
            this.addInId = addInId;
            this.guid = guid;
        }

        public bool Equals(UpdaterId other) => other != null && other.guid == guid && other.addInId.GetGUID() == addInId.GetGUID();

        public override bool Equals(object obj) => Equals(obj as UpdaterId);

        public override int GetHashCode() => guid.GetHashCode() ^ addInId.GetGUID().GetHashCode();
    }
}
