using System.Windows;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using Ninject;

namespace CyvaVan.Win7.Windows
{
    /// <summary>
    /// The main window: its tabs and expanded device views are shown in NavigationViewHost, and its
    /// tray icon is TrayView.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Brings the window back from the tray or the taskbar and to the front.
        /// </summary>
        public void ShowCyvaVan()
        {
            Show();
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }

            Activate();
        }

        /// <summary>
        /// Minimizes the window; the tray icon stays.
        /// </summary>
        public void HideCyvaVan()
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Opens the home tab and checks for updates; a launch at Windows start-up starts minimized.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (App.CurrentApp.IsStartupLaunch)
            {
                HideCyvaVan();
            }

            ViewModelLocator.Container.Get<INavigationService>().NavigateTo("Home", null);
            _ = ((MainWindowViewModel)DataContext).CheckUpdatesAtStart();
        }

        /// <summary>
        /// The button's Tag names the page to show.
        /// </summary>
        private void OnNavigate(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Container.Get<INavigationService>().NavigateTo((string)((FrameworkElement)sender).Tag, null);
        }

        private void OnToggleGraphing(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Container.Get<IGraphingService>().Toggle();
        }
    }
}
