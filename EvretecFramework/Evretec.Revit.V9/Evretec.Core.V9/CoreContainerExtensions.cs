using Evretec.Abstractions.V9;

namespace Evretec.Core.V9
{
    /// <summary>
    /// Registrations of the core.
    /// </summary>
    public static class CoreContainerExtensions
    {
        /// <summary>
        /// Registers the container itself as <see cref="IContainer"/> and <see cref="IContainerResolver"/>.
        /// </summary>
        public static void AddEvretecCore(this IContainer container)
        {
            container.AddSingleton<IContainer>(container);
            container.AddSingleton<IContainerResolver>(container);
        }
    }
}
