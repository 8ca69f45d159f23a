/*
 * Creates an isometric 3D view from the first three-dimensional ViewFamilyType in the document,
 * then sets its orientation and Fine detail level. Such a type must exist in the document.
 */
using Autodesk.Revit.DB;
using System.Linq;

namespace zalrator.ConduitMaterial.Services
{
    public class ViewService
    {
        public View Create3dView(Document document)
        {
            XYZ eyePosition = new XYZ(0, 0, 1);
            ViewFamilyType vft = new FilteredElementCollector(document)     
               .OfClass(typeof(ViewFamilyType))                             
               .Cast<ViewFamilyType>()
               .FirstOrDefault(x => x.ViewFamily == ViewFamily.ThreeDimensional);
            var view = View3D.CreateIsometric(document, vft.Id);
            // The arguments are eye, up and forward: the camera sits at (0,0,1) with Z up and
            // looks along +Y.
            var orientation = new ViewOrientation3D(eyePosition, new XYZ(0, 0, 1), new XYZ(0, 1, 0));

            view.SetOrientation(orientation);
            view.DetailLevel = ViewDetailLevel.Fine;
            return view;
        }
    }
}
