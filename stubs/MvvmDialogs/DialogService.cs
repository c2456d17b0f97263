// Stands in for MvvmDialogs: showing a modal dialog window for a view model from another view model.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace MvvmDialogs
{
    /// <summary>A view model shown in a modal dialog; setting DialogResult closes the dialog with that result.</summary>
    public interface IModalDialogViewModel : INotifyPropertyChanged
    {
        bool? DialogResult { get; }
    }

    public interface IDialogService
    {
        bool? ShowCustomDialog<T>(INotifyPropertyChanged ownerViewModel, IModalDialogViewModel viewModel) where T : Window, new();
    }

    public class DialogService : IDialogService
    {
        /// <summary>Opens a new T over the window whose DataContext is the owner view model (else the main window),
        /// with the view model as its DataContext, and returns the view model's DialogResult.</summary>
        public bool? ShowCustomDialog<T>(INotifyPropertyChanged ownerViewModel, IModalDialogViewModel viewModel) where T : Window, new()
        {
            if (ownerViewModel == null) throw new ArgumentNullException(nameof(ownerViewModel));
            if (viewModel == null) throw new ArgumentNullException(nameof(viewModel));
            var dialog = new T { DataContext = viewModel };
            var app = Application.Current;
            if (app != null)
                dialog.Owner = app.Windows.OfType<Window>().FirstOrDefault(w => w != dialog && w.DataContext == ownerViewModel) ?? app.MainWindow;
            PropertyChangedEventHandler closer = (s, e) =>
            {
                if (e.PropertyName == nameof(IModalDialogViewModel.DialogResult) && viewModel.DialogResult != null && dialog.IsVisible)
                    dialog.DialogResult = viewModel.DialogResult;
            };
            viewModel.PropertyChanged += closer;
            try
            {
                dialog.ShowDialog();
            }
            finally
            {
                viewModel.PropertyChanged -= closer;
            }
            return viewModel.DialogResult;
        }
    }
}
