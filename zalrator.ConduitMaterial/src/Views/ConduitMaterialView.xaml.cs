/*
 * Settings dialog window for the conduit material command, built on the Revit MVC view base. On
 * construction it loads its XAML, sizes itself to its content, and takes its icon from the file
 * service. On init it drops merged resource dictionaries meant for other UI languages. The OK
 * button sets DialogResult to true, which the caller reads after ShowDialog.
 */
namespace zalrator.ConduitMaterial.Views
{
    using Evretec.Mvc.Abstractions.V9;
    using Evretec.Mvc.Revit.V9;
    using Evretec.Revit.Abstractions.V9;
    using zalrator.Revit.Api.Services;
    using System;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// ConduitMaterialView
    /// </summary>
    public partial class ConduitMaterialView : RevitMvcViewBase, IConduitMaterialView
    {
        private readonly IFileService fileService;

        public static string TheLabel = "asldkjhaksjhdkjashd";

        /// <summary>
        /// Create a new instance of <see cref="ConduitMaterialView"/>.
        /// </summary>
        /// <param name="appData"></param>
        public ConduitMaterialView(IRevitAppData appData, IFileService fileService) : base(appData)
        {
            InitializeComponent();
            InitializeSize();

            this.fileService = fileService;
            this.Icon = this.fileService.Icon();
            // The title is the literal text ConduitMaterial, taken from nameof of the namespace
            // segment.
            this.Title = nameof(ConduitMaterial);
        }

        /// <summary>
        /// OnInit
        /// </summary>
        public override void OnInit()
        {
            RemoveResourcesDiferentLanguage();
        }

        /// <summary>
        /// InitializeSize
        /// </summary>
        private void InitializeSize()
        {
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;
        }

        #region OK

        private void onButtonOkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a window shown with ShowDialog. On a window that was
                // not shown as a dialog, WPF throws InvalidOperationException, and the catch falls
                // back to a plain Close.
                this.DialogResult = true;
            }
            catch
            {
                this.Close();
            }
        }

        #endregion OK

        #region Languages

        private void RemoveResourcesDiferentLanguage()
        {
            var currentLanguage = System.Globalization.CultureInfo.CurrentUICulture.Name;
            var typeName = GetType().Name;
            var xamlDot = ".xaml";

            // A copy is iterated because removing from MergedDictionaries while enumerating it
            // would break the enumerator.
            var list = this.Resources.MergedDictionaries.ToList();

            foreach (var item in list)
            {
                var source = item.Source.ToString();
                // These checks keep the view's own ConduitMaterialView.xaml dictionary, any
                // dictionary not named after the view, and the one naming the current culture. For
                // example, with culture pt-BR a source ending in ConduitMaterialView.en-US.xaml is
                // removed, while ConduitMaterialView.pt-BR.xaml stays.
                if (source.Contains(typeName + xamlDot)) continue;
                if (!source.Contains(typeName)) continue;
                if (source.Contains(currentLanguage)) continue;

                this.Resources.MergedDictionaries.Remove(item);
            }
        }

        #endregion Languages
    }
}
