using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using zalrator.AddDomain;
using Autodesk.Windows;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace zalrator.AddDomain
{
    /// <summary>
    /// Its name holds "Command", so AddMenu gives it a button with the text "zalrator".
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class Commandricaun : IExternalCommand
    {
        
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            // The UIApplication is passed in but Open does not use it.
            AddDomain test = new AddDomain(uiapp);
            test.Open();
            return Result.Succeeded;
        }
    }
}
