using System.Windows;
using System.Windows.Controls;

namespace zalrator.ConduitMaterial.Views
{
    /// <summary>
    /// ConduitMaterialView
    /// </summary>
    public partial class ConduitMaterialView
    {
    }
}
