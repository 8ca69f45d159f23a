using Evretec.Abstractions.V9;
using Evretec.Revit.Abstractions.V9;

namespace Evretec.Mvc.Revit.V9
{
    /// <summary>
    /// Registrations of the Revit views.
    /// </summary>
    public static class RevitMvcContainerExtensions
    {
        /// <summary>
        /// Registers <see cref="IRevitAppData"/> as a <see cref="RevitAppData"/> singleton.
        /// </summary>
        public static void AddRevitMvc(this IContainer container)
        {
            container.AddSingleton<IRevitAppData, RevitAppData>();
        }
    }
}
