// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Base of geometry objects.</summary>
    public abstract class GeometryObject
    {
    }

    /// <summary>The geometry of an element.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly IList<GeometryObject> objects;

        internal GeometryElement(IList<GeometryObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
