/*
 * Enables a command only when the active document is a family document. The null checks come
 * first, so IsFamilyDocument is never read on a missing document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace zalrator.ConduitMaterial.Revit.Commands.Availability
{
    public class AvailableOnFamily : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (applicationData.ActiveUIDocument == null)
                return false;
            if (applicationData.ActiveUIDocument.Document == null)
                return false;

            if (applicationData.ActiveUIDocument.Document.IsFamilyDocument == true)
                return true;

            return false;
        }
    }
}
