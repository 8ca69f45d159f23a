using zalrator.Revit.Api.Services;
using System;
using System.Windows;

namespace zalrator.Revit.Api.UI
{
    /// <summary>
    /// Interaction logic for UserPasswordBox.xaml
    /// </summary>
    public partial class UserPasswordBox : Window
    {
        /// <summary>
        /// FileService
        /// </summary>
        private readonly IFileService fileService;
        /// <summary>
        /// UserPasswordBox
        /// </summary>
        /// <param name="title"></param>
        /// <param name="question"></param>
        public UserPasswordBox(IFileService fileService, string title, string question)
        {
            this.fileService = fileService;
            Setup(title, question);
        }
        /// <summary>
        /// Setup
        /// </summary>
        /// <param name="title"></param>
        /// <param name="question"></param>
        private void Setup(string title = "", string question = "")
        {
            // InitializeComponent must run before label is set.
            InitializeComponent();
            AppIcon();
            this.Title = title;
            this.label.Content = question;
        }
        /// <summary>
        /// btnDialogOk_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult throws if the window was not shown with ShowDialog; Close
                // is the fallback. Activate reads the code only when the result is true.
                this.DialogResult = true;
            }
            catch
            {
                Close();
            }
        }
        /// <summary>
        /// btnDialogSite_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDialogSite_Click(object sender, RoutedEventArgs e)
        {
            new UriService().Open("https://vendor.example");
        }
        /// <summary>
        /// Window_ContentRendered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Selects and focuses after rendering, so the user can type over any existing text at
            // once.
            this.passwordBox.SelectAll();
            this.passwordBox.Focus();
        }

        /// <summary>
        /// AppIcon
        /// </summary>
        public void AppIcon()
        {
            // A null service or icon keeps the default window icon.
            var icon = fileService?.Icon();
            if (icon != null) Icon = icon;
        }
        /// <summary>
        /// Text
        /// </summary>
        public string Text => this.passwordBox.Password;
    }
}
