/*
 * Repaints through ConduitMaterialService.PaintConduit when a ConduitType's value of the parameter
 * from FindConduitTypeParameter changes. It registers under the same test as the conduit updater:
 * the material parameter is present and the stored Conduit flag is on. Execute passes each
 * modified ConduitType to PaintConduit; additions are not a trigger.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Evretec.Revit.ExtensibleUpdate;
using zalrator.ConduitMaterial.Services.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace zalrator.ConduitMaterial.Services.Updaters
{
    public class ConduitTypeMaterialUpdater : IRevitUpdater
    {
        private readonly ConduitMaterialService conduitMaterialService;
        private readonly StorageService storageService;

        public ConduitTypeMaterialUpdater(ConduitMaterialService conduitMaterialService, StorageService storageService)
        {
            this.conduitMaterialService = conduitMaterialService;
            this.storageService = storageService;
        }

        public bool CanRegisterUpdater(Document document)
        {
            var parameterExists = conduitMaterialService.IsMaterialParameterExists(document);
            var storageConduit = storageService.GetData(document).Conduit;
            return parameterExists && storageConduit;
        }

        public ICollection<ChangeType> ChangeTypes(Document document)
        {
            // The watched parameter is looked up in the given document, so the trigger follows
            // whatever FindConduitTypeParameter returns there.
            var parameter = conduitMaterialService.FindConduitTypeParameter(document);

            return new List<ChangeType>
            {
                Element.GetChangeTypeParameter(parameter)
            };
        }

        public ElementClassFilter ElementFilter()
        {
            return new ElementClassFilter(typeof(ConduitType));
        }

        public void Execute(UpdaterData data)
        {
            var doc = data.GetDocument();

            List<ElementId> elementIds = new List<ElementId>();
            // Only modified ids are read, because ChangeTypes lists no element addition trigger.
            elementIds.AddRange(data.GetModifiedElementIds());

            var elements =
              from elementId in elementIds
              select doc.GetElement(elementId);

            // Any exception stops the loop and is discarded, so types after a failing one in the
            // batch are not painted.
            try
            {
                foreach (ConduitType element in elements)
                {
                    conduitMaterialService.PaintConduit(element);
                }
            }
            catch
            {
            }
        }

        internal static void ConfigureSetting(RevitUpdaterSettings config)
        {
            config.UpdaterName = "ConduitType Material Updater";
            config.UpdaterInformation = "ConduitType Material Updater";
            config.ChangePriority = (ChangePriority)12;
            // Fixed updater id, distinct from the other three updaters' GUIDs.
            config.UpdaterGuid = new Guid("C928728B-22F5-4EF2-A9A2-0AA7DA82F01C");
        }
    }
}
