// Stand-in for Revit's RevitAPIUI (Revit is Windows only and served by no registry): only what this suite calls.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An open view window; here a fixed 1280 x 720 window showing a 100 x 100 area around the origin.
    /// </summary>
    public class UIView
    {
        internal UIView(ElementId viewId)
        {
            ViewId = viewId;
        }

        /// <summary>Id of the view shown.</summary>
        public ElementId ViewId { get; }

        /// <summary>The window in screen pixels.</summary>
        public Rectangle GetWindowRectangle() => new Rectangle(0, 0, 1280, 720);

        /// <summary>Lower left and upper right corners of the shown area, in model coordinates.</summary>
        public IList<XYZ> GetZoomCorners() => new List<XYZ> { new XYZ(-50, -50, 0), new XYZ(50, 50, 0) };
    }
}
