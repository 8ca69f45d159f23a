using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Evretec.Abstractions.V9;
using documentEventArgs = Autodesk.Revit.DB.Events.DocumentOpenedEventArgs;
using progressEventArgs = Autodesk.Revit.DB.Events.ProgressChangedEventArgs;

namespace Evretec.Revit.ExtensibleUpdate
{
   /// <summary>
   /// Registry of Revit updaters.
   /// </summary>
   /// <typeparam name="T">T - type of class derived from IRevitUpdater interface</typeparam>
   public class RevitUpdaterRegistry<T> : IRevitUpdaterRegistry<T>, IUpdater where T : class, IRevitUpdater
   {
      private UpdaterId updaterId;
      private RevitUpdaterSettings updaterSettings;

      private readonly IContainer container;
      private readonly UIControlledApplication application;
      private readonly AddInId addInId;
      private readonly RevitExtensibleUpdaterSettings storageSettings;

      /// <summary>
      /// Creates a new instance of the RevitUpdaterRegistry class, and allows the updater to be registered in any document that is opened in the 
      /// Revit user interface during the period until the plugin unloads .
      /// </summary>
      /// <param name="container">IOC container</param>
      /// <param name="application">Revit's plug-in application class</param>
      /// <param name="addInId">AddInId object</param>
      /// <param name="storageSettings">Object for storing general settings for Revit updaters from the IOC container</param>
      public RevitUpdaterRegistry(IContainer container, UIControlledApplication application, AddInId addInId, RevitExtensibleUpdaterSettings storageSettings)
      {
         this.application = application;
         this.addInId = addInId;
         this.container = container;
         this.storageSettings = storageSettings;

         InitUpdater();
      }

      /// <summary>
      /// Runs from the constructor, so a registry resolved for a type that was never configured
      /// throws on resolution rather than on first use.
      /// </summary>
      private void InitUpdater()
      {
         var updaterType = typeof(T);

         if (!storageSettings.UpdaterSettings.ContainsKey(updaterType))
         {
            throw new Exception($"Extensible Updater for type {updaterType.Name} is not registred on IOC container");
         }

         updaterSettings = storageSettings.UpdaterSettings[updaterType];
         // The id pairs the add-in id with the configured Guid; the same Guid under another add-in
         // gives a different updater id.
         updaterId = new UpdaterId(addInId, updaterSettings.UpdaterGuid);
         // Handlers stay subscribed for the life of the registry; only the plug-in-wide unregister
         // removes updater registrations, not these subscriptions.
         application.ControlledApplication.DocumentOpened += OnDocumentOpened;
         application.ControlledApplication.ProgressChanged += OnProgressChanged;
      }

      private void OnDocumentOpened(object sender, documentEventArgs e)
      {
         var document = e.Document;
         UnregisterUpdater(document);
         RegisterUpdater(document);
      }

      private void OnApplicationInitialized(object sender, Autodesk.Revit.DB.Events.ApplicationInitializedEventArgs e)
      {
         var app = sender as Autodesk.Revit.ApplicationServices.Application;
         UpdateUIApplication(new UIApplication(app));
      }

      private void OnProgressChanged(object sender, progressEventArgs e)
      {
         // Unsubscribes on the first progress event, so documents already open are handled once
         // and later opens rely on DocumentOpened.
         application.ControlledApplication.ProgressChanged -= OnProgressChanged;
         var app = sender as Autodesk.Revit.ApplicationServices.Application;
         UpdateUIApplication(new UIApplication(app));
      }

      private void UpdateUIApplication(UIApplication uIApplication)
      {
         // Re-registers in every open document, not only the active one.
         foreach (Document document in uIApplication.Application.Documents)
         {
            UnregisterUpdater(document);
            RegisterUpdater(document);
         }
      }

      /// <summary>
      /// Registers the updater in the document.
      /// This method should be called when the document is opened or when the ApplicationInitialized event is generated (then the document is the active document in the Revit user interface).
      /// </summary>
      /// <param name="document">Revit document</param>
      /// <exception cref="Exception">Updater registration error</exception>
      public void RegisterUpdater(Document document)
      {
         // Returning early means triggers are not added a second time; a caller wanting fresh
         // triggers must unregister first.
         if (IsUpdaterRegistered(document))
         {
            return;
         }
         // The updater instance is resolved for each call, so its lifetime follows its container
         // registration.
         var updater = container.Resolve<T>();
         if (updater.CanRegisterUpdater(document))
         {
            // The updater must be registered before AddTrigger, which takes its id; one trigger is
            // added per change type, all sharing the same element filter.
            UpdaterRegistry.RegisterUpdater(this, document, updaterSettings.IsOptional);
            foreach (var updaterChange in updater.ChangeTypes(document))
            {
               UpdaterRegistry.AddTrigger(GetUpdaterId(), document, updater.ElementFilter(), updaterChange);
            }
         }
      }

      /// <summary>
      /// Unregisters the updater in the document.
      /// This method should be called when the document is closed .
      /// </summary>
      /// <param name="document">Revit document</param>
      public void UnregisterUpdater(Document document)
      {
         if (!IsUpdaterRegistered(document))
         {
            return;
         }

         // Triggers for this document are removed before the updater is unregistered from it.
         UpdaterRegistry.RemoveDocumentTriggers(GetUpdaterId(), document);
         UpdaterRegistry.UnregisterUpdater(GetUpdaterId(), document);
      }

      /// <summary>
      /// Unregisters the updater and removes all of its triggers.
      /// This method should be called when the plugin has finished working.
      /// </summary>
      public void UnregisterUpdater()
      {
         // Checks registration by id alone, without a document, so this covers all documents at
         // once.
         if (!UpdaterRegistry.IsUpdaterRegistered(GetUpdaterId()))
         {
            return;
         }

         UpdaterRegistry.RemoveAllTriggers(GetUpdaterId());
         UpdaterRegistry.UnregisterUpdater(GetUpdaterId());
      }

      ///<inheritdoc cref="IRevitUpdaterRegistry{T}.IsUpdaterRegistered(Document)"/>
      public bool IsUpdaterRegistered(Document document)
      {
         return UpdaterRegistry.IsUpdaterRegistered(GetUpdaterId(), document);
      }

      ///<inheritdoc cref="IUpdater.Execute(UpdaterData)"/>
      public void Execute(UpdaterData data)
      {
         // Resolves the updater on each change notification, so Execute may run on a different
         // instance than the one used during registration.
         container.Resolve<T>().Execute(data);
      }

      /// <inheritdoc cref="IUpdater.GetAdditionalInformation"/>
      public string GetAdditionalInformation()
      {
         return updaterSettings.UpdaterInformation;
      }

      /// <inheritdoc cref="IUpdater.GetChangePriority"/>
      public ChangePriority GetChangePriority()
      {
         return updaterSettings.ChangePriority;
      }

      /// <inheritdoc cref="IUpdater.GetUpdaterId"/>
      public UpdaterId GetUpdaterId()
      {
         return updaterId;
      }

      /// <inheritdoc cref="IUpdater.GetUpdaterName"/>
      public string GetUpdaterName()
      {
         return updaterSettings.UpdaterName;
      }
   }
}
