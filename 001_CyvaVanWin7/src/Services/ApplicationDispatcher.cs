using System;
using System.Windows;
using CyvaVan.Core.Services;

namespace CyvaVan.Win7.Services
{
    /// <summary>
    /// Runs actions on the application's UI thread.
    /// </summary>
    public class ApplicationDispatcher : IDispatcher
    {
        /// <summary>
        /// Blocks until the action has run on the UI thread.
        /// </summary>
        public void Invoke(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
