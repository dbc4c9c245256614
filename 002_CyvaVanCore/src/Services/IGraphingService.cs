using System.Windows;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// The window of sensor graphs, docked to the main window or free.
    /// </summary>
    public interface IGraphingService
    {
        GraphingViewModel ViewModel { get; }

        void Toggle();

        void TryDock();

        void GraphingWindowOnMouseLeftButtonUp();

        void CorrectWindowState(WindowState state);
    }
}
