using System.Reflection;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;

namespace Evretec.Revit.V9.UI
{
    /// <summary>
    /// The <see cref="IRibbonPanelManager"/> of a panel.
    /// </summary>
    public class RibbonPanelManager : IRibbonPanelManager
    {
        private readonly RibbonPanel panel;

        /// <summary>
        /// Creates the manager for the panel.
        /// </summary>
        public RibbonPanelManager(RibbonPanel panel)
        {
            this.panel = panel;
        }

        /// <inheritdoc/>
        public RibbonPanel GetPanel()
        {
            return panel;
        }

        /// <inheritdoc/>
        public PushButton AddPushButton<TCommand, TAvailability>(string text, string imageName)
            where TCommand : IExternalCommand
            where TAvailability : IExternalCommandAvailability
        {
            var command = typeof(TCommand);
            var data = new PushButtonData(command.FullName, text, command.Assembly.Location, command.FullName)
            {
                AvailabilityClassName = typeof(TAvailability).FullName
            };
            SetImage(data, command.Assembly, imageName);
            return (PushButton)panel.AddItem(data);
        }

        /// <summary>
        /// Sets the embedded PNG as the button's images; the only WPF code here (no WPF under Mono).
        /// </summary>
        private static void SetImage(PushButtonData data, Assembly assembly, string imageName)
        {
            using (var stream = assembly.GetManifestResourceStream(imageName))
            {
                if (stream == null)
                {
                    return;
                }
                var image = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                data.LargeImage = image;
                data.Image = image;
            }
        }
    }
}
