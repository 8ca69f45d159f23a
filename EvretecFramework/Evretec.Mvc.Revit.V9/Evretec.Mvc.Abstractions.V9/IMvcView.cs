namespace Evretec.Mvc.Abstractions.V9
{
    /// <summary>
    /// A view initialized once it is loaded.
    /// </summary>
    public interface IMvcView
    {
        /// <summary>
        /// Called once, when the view is first loaded.
        /// </summary>
        void OnInit();
    }
}
