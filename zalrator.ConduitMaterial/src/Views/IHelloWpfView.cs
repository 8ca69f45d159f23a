namespace zalrator.ConduitMaterial.Views
{
    /// <summary>
    /// Contract under which the container hands out <see cref="HelloWpfView"/>.
    /// </summary>
    public interface IHelloWpfView
    {
    }
}
