/*
 * Modal message window that shows a text and, when OK is pressed, opens the stored Uri through
 * UriService and closes. Setup loads the XAML, fixes its size and position, sets the icon from the
 * file service when one exists, and fills the title and label.
 */
using zalrator.Revit.Api.Services;
using System;
using System.Windows;
using System.Windows.Input;

namespace zalrator.Revit.Api.UI
{
    /// <summary>
    /// Interaction logic for UserDialogBox.xaml
    /// </summary>
    public partial class UserDialogBox : Window
    {
        /// <summary>
        /// Uri
        /// </summary>
        public string Uri { get; set; }
        /// <summary>
        /// FileService
        /// </summary>
        private readonly IFileService fileService;
        /// <summary>
        /// UserDialogBox
        /// </summary>
        /// <param name="title"></param>
        /// <param name="text"></param>
        public UserDialogBox(IFileService fileService, string title, string text, string uri = "")
        {
            this.fileService = fileService;
            Setup(title, text, uri);
        }
        /// <summary>
        /// Setup
        /// </summary>
        /// <param name="title"></param>
        /// <param name="text"></param>
        private void Setup(string title = "", string text = "", string uri = "")
        {
            InitializeComponent();
            InitializeSize();
            AppIcon();
            this.Uri = uri;
            this.Title = title;
            // An empty text hides the label, so only the title and buttons show.
            if (text == "") label.Visibility = Visibility.Collapsed;
            this.label.Content = text;
        }
        /// <summary>
        /// InitializeSize
        /// </summary>
        private void InitializeSize()
        {
            this.MinWidth = 150d;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Topmost = true;
            ResizeMode = ResizeMode.NoResize;
            // The window sizes itself to its content, at least 150 wide.
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.PreviewKeyDown += (s, e) =>
            {
                // Escape closes the window without setting DialogResult.
                if (e.Key == Key.Escape) Close();
            };
            Closing += Window_Closing;
        }
        /// <summary>
        /// Window_Closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// btnDialogOk_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // The link is opened before closing, whatever the Uri holds, including an empty
            // default.
            new UriService().Open(this.Uri);
            try
            {
                // Setting DialogResult closes a window opened with ShowDialog. If the window was
                // not shown modally this throws, and Close is used instead.
                this.DialogResult = true;
            }
            catch
            {
                Close();
            }
        }

        /// <summary>
        /// AppIcon
        /// </summary>
        public void AppIcon()
        {
            // Without a file service or icon, the window keeps its default icon.
            var icon = fileService?.Icon();
            if (icon != null) Icon = icon;
        }
    }
}
