/*
 * Enables a command whenever an active UI document holds a document, whether it is a project or a
 * family. With nothing open it returns false.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace zalrator.ConduitMaterial.Revit.Commands.Availability
{
    public class AvailableOnAnyDocument : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (applicationData.ActiveUIDocument == null)
                return false;
            if (applicationData.ActiveUIDocument.Document == null)
                return false;

            return true;
        }
    }
}
