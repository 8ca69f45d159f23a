/*
 * Simple WPF window on the Revit MVC view base that shows the executing assembly's name through
 * the bindable AppName property.
 */
namespace zalrator.ConduitMaterial.Views
{
    using Evretec.Mvc.Abstractions.V9;
    using Evretec.Mvc.Revit.V9;
    using Evretec.Revit.Abstractions.V9;
    using System;
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// HelloWpfView
    /// </summary>
    public partial class HelloWpfView : RevitMvcViewBase, IHelloWpfView
    {
        private string _appName;
        public string AppName
        {
            get => this._appName;
            set
            {
                // The ordinal comparison skips the assignment and the notification when the value
                // is unchanged, so bindings refresh only on a real change.
                if (string.Equals(this._appName, value, StringComparison.Ordinal))
                    return;

                this._appName = value;
                OnPropertyChanged(nameof(AppName));
            }
        }

        /// <summary>
        /// Create a new instance of <see cref="HelloWpfView"/>.
        /// </summary>
        /// <param name="revitAppData"></param>
        public HelloWpfView(IRevitAppData revitAppData) : base(revitAppData)
        {
            InitializeComponent();
            // GetName().Name gives the assembly's short name without version or culture.
            this.AppName = Assembly.GetExecutingAssembly().GetName().Name;
        }
    }
}
