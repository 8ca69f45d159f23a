/*
 * Sets up the JSON storage for ConduitMaterialData on a container at most once:
 * BuildExtensionStorage runs the extensible storage builder only when HasExtensionStorage cannot
 * resolve IRevitJsonStorage<ConduitMaterialData>.
 */
using Evretec.Abstractions.V9;
using Evretec.Revit.V9.ExtensibleStorage;

namespace zalrator.ConduitMaterial.Services.ExtensibleStorage
{
    static class ExtensibleStorageContainerExtension
    {
        public static bool HasExtensionStorage(this IContainer container)
        {
            try
            {
                container.Resolve<IRevitJsonStorage<ConduitMaterialData>>();
                return true;
            }
            catch { }
            return false;
        }
        public static void BuildExtensionStorage(this IContainer container)
        {
            if (container.HasExtensionStorage())
                return;

            container.CreateExtensibleStorageBuilder()
                .ConfigureJsonStorage<ConduitMaterialData>(ConduitMaterialData.ConfigureSetting)
                .Build();
        }
    }
}
