// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A 3D view.</summary>
    public class View3D : View
    {
        private View3D(Document document, string name) : base(document, name) { }

        /// <summary>Creates an isometric 3D view of the given 3D view family type.</summary>
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.ThreeDimensional)
            {
                throw new Exceptions.ArgumentException("The view family type is not a 3D one.");
            }
            var view = document.AddElement(new View3D(document, "{3D}"));
            view.ViewDirection = new XYZ(1, -1, 1) * (1 / System.Math.Sqrt(3));
            view.UpDirection = new XYZ(-1, 1, 2) * (1 / System.Math.Sqrt(6));
            return view;
        }
    }

    /// <summary>The orientation of a 3D view.</summary>
    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            EyePosition = eyePosition;
            UpDirection = upDirection;
            ForwardDirection = forwardDirection;
        }

        public XYZ EyePosition { get; }

        public XYZ UpDirection { get; }

        public XYZ ForwardDirection { get; }
    }
}
