using System;
using Evretec.Revit.Abstractions.V9;
using Evretec.Revit.V9;

namespace Evretec.Mvc.Revit.V9
{
    /// <summary>
    /// The <see cref="IRevitAppData"/> of the Revit session in <see cref="IRevitContext"/>.
    /// </summary>
    public class RevitAppData : IRevitAppData
    {
        private readonly IRevitContext revitContext;

        /// <summary>
        /// Creates the data of the context's session.
        /// </summary>
        public RevitAppData(IRevitContext revitContext)
        {
            this.revitContext = revitContext;
        }

        /// <inheritdoc/>
        public IntPtr GetMainWindowHandle()
        {
            return revitContext.GetUIApplication()?.MainWindowHandle ?? IntPtr.Zero;
        }
    }
}
