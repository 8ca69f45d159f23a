/*
 * Ribbon command that resolves CommandViewController from the container and calls
 * CreateUpdateConduitMaterial, then reports success. With manual transaction mode, Revit opens no
 * transaction, so any model changes are left to the code it calls.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evretec.Revit.V9.Commands;
using zalrator.ConduitMaterial.Services;
using Evretec.Abstractions.V9;

namespace zalrator.ConduitMaterial.Revit.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class ConduitMaterialCommand : RevitAppCommand<App>
    {
        public override Result Execute(IContainerResolver container, ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var viewController = container.Resolve<CommandViewController>();
            viewController.CreateUpdateConduitMaterial();

            return Result.Succeeded;
        }
    }
}
