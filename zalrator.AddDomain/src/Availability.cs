/*
 * Availability classes that Revit asks whether a command button is enabled. Availability and
 * ButtonAvailableAlways always allow it, AvailabilityFamily allows it only in family documents,
 * and ButtonAvailableOnProjectEnv only in non-family documents. AddMenu picks one by searching for
 * "Project" in the class names.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

using Autodesk.Revit.UI;

namespace zalrator.AddDomain
{
    #region ExternalCommandAvailability

    public class Availability : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, 
            CategorySet selectedCategories)
        {
            return true;
        }
    }

    public class AvailabilityFamily : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData,
            CategorySet selectedCategories)
        {
            // No active document, for example on the start screen, disables the command.
            if (applicationData.ActiveUIDocument == null)
            {
                return false;
            }

            if (applicationData.ActiveUIDocument.Document == null)
            {
                return false;
            }

            // Enabled only while the active document is a family document.
            return applicationData.ActiveUIDocument.Document.IsFamilyDocument;
        }
    }

    class ButtonAvailableOnProjectEnv : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (applicationData.ActiveUIDocument == null)
            {
                return false;
            }

            if (applicationData.ActiveUIDocument.Document == null)
            {
                return false;
            }

            // Family documents disable the button, so only project documents enable it.
            if (applicationData.ActiveUIDocument.Document.IsFamilyDocument) return false;

            return true;
        }
    }

    class ButtonAvailableAlways : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
    #endregion
}
