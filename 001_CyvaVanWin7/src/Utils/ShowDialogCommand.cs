using System;
using System.Windows.Input;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Win7.Utils
{
    /// <summary>
    /// A command for XAML that opens the modal dialog registered under Key, with the command
    /// parameter as the dialog's context.
    /// </summary>
    public class ShowDialogCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public string Key { get; set; }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ViewModelLocator.CommonServices.DialogService.ShowDialog(this.Key, parameter);
        }
    }
}
