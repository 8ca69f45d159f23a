using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;
using Evretec.Revit.V9.Applications;

namespace Evretec.Revit.V9.Commands
{
    /// <summary>
    /// Base of a command of <typeparamref name="TApp"/>: runs with that app's container.
    /// </summary>
    public abstract class RevitAppCommand<TApp> : IExternalCommand where TApp : RevitApp
    {
        /// <summary>
        /// Finds the app's container, points its <see cref="IRevitContext"/> at this UI application and runs the command;
        /// fails when the app did not start.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var container = RevitApp.FindContainer(typeof(TApp));
            if (container == null)
            {
                message = $"The add-in {typeof(TApp).FullName} did not start.";
                return Result.Failed;
            }
            if (container.Resolve<IRevitContext>() is RevitContext context)
            {
                context.SetUIApplication(commandData.Application);
            }
            return Execute(container, commandData, ref message, elements);
        }

        /// <summary>
        /// Runs the command.
        /// </summary>
        public abstract Result Execute(IContainerResolver container, ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
