using System;
using System.Windows.Interop;
using Evretec.Mvc.V9;
using Evretec.Revit.Abstractions.V9;

namespace Evretec.Mvc.Revit.V9
{
    /// <summary>
    /// Base of the views shown in Revit: owned by Revit's main window.
    /// </summary>
    public class RevitMvcViewBase : MvcViewBase
    {
        /// <summary>
        /// Creates the view, owned by Revit's main window when its handle is known.
        /// </summary>
        public RevitMvcViewBase(IRevitAppData appData)
        {
            var handle = appData?.GetMainWindowHandle() ?? IntPtr.Zero;
            if (handle != IntPtr.Zero)
            {
                new WindowInteropHelper(this).Owner = handle;
            }
        }
    }
}
