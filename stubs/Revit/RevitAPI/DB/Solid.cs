// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A solid bounded by faces.</summary>
    public class Solid : GeometryObject
    {
        internal Solid(int faceCount)
        {
            Faces = new FaceArray(Enumerable.Range(0, faceCount).Select(i => (Face)new PlanarFace(i)).ToList());
        }

        public FaceArray Faces { get; }
    }

    /// <summary>The faces of a solid.</summary>
    public class FaceArray : IEnumerable
    {
        private readonly IList<Face> faces;

        internal FaceArray(IList<Face> faces)
        {
            this.faces = faces;
        }

        public IEnumerator GetEnumerator() => faces.GetEnumerator();
    }
}
