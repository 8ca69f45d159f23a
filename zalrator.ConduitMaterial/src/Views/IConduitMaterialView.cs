namespace zalrator.ConduitMaterial.Views
{
    /// <summary>
    /// Contract of the dialog that switches the conduit and cable tray material updaters.
    /// </summary>
    public interface IConduitMaterialView
    {
    }
}
