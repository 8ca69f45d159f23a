// Stand-in for Revit's RevitAPI (Revit is Windows only and served by no registry): only what this suite calls.
namespace Autodesk.Revit.DB
{
    /// <summary>Levels of detail of a view.</summary>
    public enum ViewDetailLevel
    {
        Undefined,
        Coarse,
        Medium,
        Fine
    }

    /// <summary>A view of the model; ViewDirection points towards the viewer.</summary>
    public class View : Element
    {
        private ViewDetailLevel detailLevel = ViewDetailLevel.Coarse;

        internal View(Document document, string name) : base(document, name, BuiltInCategory.INVALID) { }

        public XYZ ViewDirection { get; internal set; } = new XYZ(0, 0, 1);

        public XYZ UpDirection { get; internal set; } = new XYZ(0, 1, 0);

        public ViewDetailLevel DetailLevel
        {
            get => detailLevel;
            set
            {
                var old = detailLevel;
                Document.Modify(() => detailLevel = old);
                detailLevel = value;
            }
        }

        /// <summary>Points the view (eye looking along forward, up as given).</summary>
        public void SetOrientation(ViewOrientation3D orientation)
        {
            var (view, up) = (ViewDirection, UpDirection);
            Document.Modify(() => (ViewDirection, UpDirection) = (view, up));
            ViewDirection = -orientation.ForwardDirection;
            UpDirection = orientation.UpDirection;
        }
    }
}
