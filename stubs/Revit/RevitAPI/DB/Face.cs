// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A face of a solid.</summary>
    public abstract class Face : GeometryObject
    {
        internal Face(int index)
        {
            Index = index;
        }

        /// <summary>Stand-in: the face's place in its solid, which keeps paint apart per face.</summary>
        internal int Index { get; }
    }

    /// <summary>A flat face.</summary>
    public class PlanarFace : Face
    {
        internal PlanarFace(int index) : base(index) { }
    }
}
