using System.Windows;

namespace zalrator.ConduitMaterial.Views
{
    /// <summary>
    /// HelloWpfView
    /// </summary>
    public partial class HelloWpfView
    {
    }
}
