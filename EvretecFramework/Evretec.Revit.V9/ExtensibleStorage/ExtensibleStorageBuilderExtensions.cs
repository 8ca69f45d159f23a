using Evretec.Abstractions.V9;

namespace Evretec.Revit.V9.ExtensibleStorage
{
    /// <summary>
    /// Extensible storage on the container.
    /// </summary>
    public static class ExtensibleStorageBuilderExtensions
    {
        /// <summary>
        /// Starts configuring JSON storages registered into the container.
        /// </summary>
        public static ExtensibleStorageBuilder CreateExtensibleStorageBuilder(this IContainer container)
        {
            return new ExtensibleStorageBuilder(container);
        }
    }
}
