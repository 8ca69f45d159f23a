/*
 * Repaints through CableTrayMaterialService.PaintCableTray when a CableTrayType's value of the
 * parameter from FindCableTrayTypeParameter changes. It registers under the same test as the cable
 * tray updater: the material parameter is present and the stored CableTray flag is on. Execute
 * passes each modified CableTrayType to PaintCableTray; additions are not a trigger.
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
    public class CableTrayTypeMaterialUpdater : IRevitUpdater
    {
        private readonly CableTrayMaterialService cableTrayMaterialService;
        private readonly StorageService storageService;

        public CableTrayTypeMaterialUpdater(CableTrayMaterialService cableTrayMaterialService, StorageService storageService)
        {
            this.cableTrayMaterialService = cableTrayMaterialService;
            this.storageService = storageService;
        }

        public bool CanRegisterUpdater(Document document)
        {
            var parameterExists = cableTrayMaterialService.IsMaterialParameterExists(document);
            var storageCableTray = storageService.GetData(document).CableTray;
            return parameterExists && storageCableTray;
        }

        public ICollection<ChangeType> ChangeTypes(Document document)
        {
            // The watched parameter is looked up in the given document, so the trigger follows
            // whatever FindCableTrayTypeParameter returns there.
            var parameter = cableTrayMaterialService.FindCableTrayTypeParameter(document);
            return new List<ChangeType>
            {
                Element.GetChangeTypeParameter(parameter)
            };
        }

        public ElementClassFilter ElementFilter()
        {
            return new ElementClassFilter(typeof(CableTrayType));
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
                foreach (CableTrayType element in elements)
                {
                    cableTrayMaterialService.PaintCableTray(element);
                }
            }
            catch
            {
            }
        }

        internal static void ConfigureSetting(RevitUpdaterSettings config)
        {
            config.UpdaterName = "CableTrayType Material Updater";
            config.UpdaterInformation = "CableTrayType Material Updater";
            config.ChangePriority = (ChangePriority)12;
            // Fixed updater id, distinct from the other three updaters' GUIDs.
            config.UpdaterGuid = new Guid("C928728B-22F5-4EF2-A9A2-0AA7DA82F01E");
        }
    }
}
