/*
 * Reads, writes and clears ConduitMaterialData on the document's ProjectInformation element, so
 * each document carries one settings record that all four updaters read. GetData never returns
 * null: with nothing stored it returns a new object whose flags are both false, so every updater's
 * CanRegisterUpdater returns false.
 */
using Autodesk.Revit.DB;
using Evretec.Revit.ExtensibleUpdate;
using Evretec.Revit.V9.ExtensibleStorage;

namespace zalrator.ConduitMaterial.Services.ExtensibleStorage
{
    public class StorageService
    {
        private readonly IRevitJsonStorage<ConduitMaterialData> storage;

        public StorageService(IRevitJsonStorage<ConduitMaterialData> storage)
        {
            this.storage = storage;
        }

        Element GetProjectInformation(Document document)
        {
            return document.ProjectInformation;
        }

        public void SetData(Document document, ConduitMaterialData data)
        {
            var element = GetProjectInformation(document);
            storage.Save(element, data);
        }

        public ConduitMaterialData GetData(Document document)
        {
            var element = GetProjectInformation(document);
            var data = storage.Load(element);

            if (data == null)
                return new ConduitMaterialData();

            return data;
        }

        public void ResetData(Document document)
        {
            var element = GetProjectInformation(document);
            storage.Reset(element);
        }
    }
}
