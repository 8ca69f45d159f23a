/*
 * Runs the conduit material command. It checks the API controller, then shows the settings dialog
 * over the data held in the document's extensible storage and writes that data back on OK. After
 * that it updates conduit and cable tray types as the saved flags ask. All document changes share
 * one transaction group, so an OK run becomes a single undo step. Afterwards it tries to register
 * the updater builder for the document and ignores any failure. Collaborators are resolved from
 * the container on each call rather than kept as fields.
 */
namespace zalrator.ConduitMaterial.Services
{
    using Autodesk.Revit.DB;
    using zalrator.ConduitMaterial.Services.ExtensibleStorage;
    using zalrator.ConduitMaterial.Views;
    using zalrator.Revit.Api;
    using Evretec.Abstractions.V9;
    using Evretec.Revit.ExtensibleUpdate;
    using Evretec.Revit.V9;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// CommandViewController
    /// </summary>
    public class CommandViewController
    {
        private readonly IRevitContext revitContext;
        private readonly IContainer container;

        /// <summary>
        /// Create a new instance of <see cref="CommandViewController"/>.
        /// </summary>
        public CommandViewController(IRevitContext revitContext, IContainer container)
        {
            this.revitContext = revitContext;
            this.container = container;
        }

        /// <summary>
        /// OpenView
        /// </summary>
        private void OpenView()
        {
            // Shows the same dialog without running any material updates. The config transaction
            // is committed on OK and rolled back otherwise.
            var document = revitContext.GetDocument();
            var view = container.Resolve<ConduitMaterialView>();

            // This runs before StorageService is resolved, so whatever it sets up on the container
            // is in place for that resolve.
            ExtensibleStorageContainerExtension.BuildExtensionStorage(container);
            var storageService = container.Resolve<StorageService>();
            var conduitMaterialData = storageService.GetData(document);

            using (Transaction transaction = new Transaction(document))
            {
                transaction.Start("Config");

                view.DataContext = conduitMaterialData;
                view.ShowDialog();

                var dialogResult = view.DialogResult;
                // Only an explicit true counts as OK; false or null takes the rollback path.
                if (dialogResult == true)
                {
                    Console.WriteLine($"Dialog {conduitMaterialData.Conduit}");
                    storageService.SetData(document, conduitMaterialData);
                    transaction.Commit();
                    return;
                }
                else
                {
                    transaction.RollBack();
                }
            }

            // A registration failure of any kind is caught and only written to debug output, so
            // the method still ends normally.
            try
            {
                // Try register when the project has Evretec Extensible Update.
                container.RegisterUpdaterBuilder(document);
            }
            catch (Exception)
            {
                Debug.WriteLine($"RegisterUpdaterBuilder Fail");
            }
        }

        public void CreateUpdateConduitMaterial()
        {
            var apiController = container.Resolve<IApiController>();
            // When the check fails, the method stops before touching the document, so no dialog or
            // transaction is opened.
            if (apiController.Check() == false)
                return;
            
            var document = revitContext.GetDocument();

            var sharedParameterController = container.Resolve<SharedParameterController>();
            var conduitMaterialController = container.Resolve<ConduitMaterialController>();
            var cableTrayMaterialController = container.Resolve<CableTrayMaterialController>();

            var view = container.Resolve<ConduitMaterialView>();

            ExtensibleStorageContainerExtension.BuildExtensionStorage(container);
            var storageService = container.Resolve<StorageService>();
            var conduitMaterialData = storageService.GetData(document);

            // The group wraps the config transaction and the transactions the two controllers
            // open. Assimilate merges them into one undo entry named Conduit Material.
            using (TransactionGroup transactionGroup = new TransactionGroup(document))
            {
                transactionGroup.Start("Conduit Material");

                using (Transaction transaction = new Transaction(document))
                {
                    transaction.Start("Config");
                    // The dialog receives the data object as its DataContext. That same instance
                    // is then saved, and its Conduit and CableTray flags are read below.
                    view.DataContext = conduitMaterialData;
                    view.ShowDialog();

                    var dialogResult = view.DialogResult;
                    if (dialogResult == true)
                    {
                        // The stored data is written only on OK. Cancel returns before the
                        // updates, and the unassimilated group rolls back when it is disposed.
                        storageService.SetData(document, conduitMaterialData);
                    }
                    // The config transaction is committed on both paths, since the stored data
                    // only changes on OK.
                    transaction.Commit();
                    if (dialogResult != true)
                        return;
                }

                // The shared Material parameter is created if either update will run, before the
                // controllers touch any type. With both flags off, nothing further changes in the
                // document.
                if (conduitMaterialData.Conduit || conduitMaterialData.CableTray)
                {
                    sharedParameterController.Create();
                }

                if (conduitMaterialData.Conduit)
                {
                    conduitMaterialController.UpdateConduits();
                }
                if (conduitMaterialData.CableTray)
                {
                    cableTrayMaterialController.UpdateCableTrays();
                }

                transactionGroup.Assimilate();
            }

            // Only an OK run reaches this point. It runs outside the disposed group, so a failed
            // registration cannot undo the material updates.
            try
            {
                // Try register when the project has Evretec Extensible Update.
                container.RegisterUpdaterBuilder(document);
            }
            catch (Exception)
            {
                Debug.WriteLine($"RegisterUpdaterBuilder Fail");
            }
        }
    }
}
