/*
 * Repaints cable trays through CableTrayMaterialService.PaintCableTray when a tray is added or its
 * type parameter changes. CanRegisterUpdater allows this only when the material parameter exists
 * in the document and the stored CableTray flag is on. ElementFilter limits triggers to CableTray
 * elements, and Execute paints every added and modified tray in the batch.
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
    public class CableTrayMaterialUpdater : IRevitUpdater
    {
        private readonly CableTrayMaterialService cableTrayMaterialService;
        private readonly StorageService storageService;

        public CableTrayMaterialUpdater(CableTrayMaterialService cableTrayMaterialService, StorageService storageService)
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
            return new List<ChangeType>
            {
                Element.GetChangeTypeElementAddition(),
                Element.GetChangeTypeParameter(new ElementId(BuiltInParameter.ELEM_TYPE_PARAM))
            };
        }

        public ElementClassFilter ElementFilter()
        {
            return new ElementClassFilter(typeof(CableTray));
        }

        public void Execute(UpdaterData data)
        {
            var doc = data.GetDocument();

            List<ElementId> elementIds = new List<ElementId>();
            elementIds.AddRange(data.GetAddedElementIds());
            elementIds.AddRange(data.GetModifiedElementIds());

            var elements =
              from elementId in elementIds
              select doc.GetElement(elementId);

            // Any exception ends the loop and is discarded, so trays after a failing one in the
            // batch are skipped and nothing reaches Revit.
            try
            {
                // The explicit CableTray cast holds because ElementFilter lets only CableTray
                // elements trigger.
                foreach (CableTray element in elements)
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
            config.UpdaterName = "CableTray Material Updater";
            config.UpdaterInformation = "CableTray Material Updater";
            config.ChangePriority = (ChangePriority)12;
            // Fixed updater id, distinct from the GUIDs of the other three updaters.
            config.UpdaterGuid = new Guid("C928728B-22F5-4EF2-A9A2-0AA7DA82F01D");
        }
    }
}
