using System.ComponentModel;
using System.Windows;
using Evretec.Mvc.Abstractions.V9;

namespace Evretec.Mvc.V9
{
    /// <summary>
    /// Base of the views: a window raising <see cref="PropertyChanged"/> and calling <see cref="OnInit"/> once loaded.
    /// </summary>
    public abstract class MvcViewBase : Window, IMvcView, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates the view.
        /// </summary>
        protected MvcViewBase()
        {
            Loaded += OnLoaded;
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc/>
        public virtual void OnInit()
        {
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the property.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            OnInit();
        }
    }
}
