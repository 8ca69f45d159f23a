/*
 * Enables a command only for an open document that is not a family. The ribbon button in App uses
 * this check. The null checks run before IsFamilyDocument is read.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace zalrator.ConduitMaterial.Revit.Commands.Availability
{
    public class AvailableOnProject : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (applicationData.ActiveUIDocument == null)
                return false;
            if (applicationData.ActiveUIDocument.Document == null)
                return false;

            if (applicationData.ActiveUIDocument.Document.IsFamilyDocument == true)
                return false;

            return true;
        }
   }
}
