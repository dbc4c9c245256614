/*
 * WPF user control for a modal warning, bound to a BarbudaAntiguaWarningViewModel; the second
 * constructor loads the XAML first and then sets that view model as the data context.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Win7.Views.ModalDialogs
{
    /// <summary>
    /// Interaction logic for BarbudaAntiguaWarningView.xaml
    /// </summary>
    public partial class BarbudaAntiguaWarningView : UserControl
    {
        public BarbudaAntiguaWarningView()
        {
            InitializeComponent();
        }

        public BarbudaAntiguaWarningView(BarbudaAntiguaWarningViewModel context) : this()
        {
            DataContext = context;
        }

    }
}
