/*
 * Switches the main window's content host between registered pages and implements both the
 * application's and MVVM Light's navigation interfaces. Configure maps a key to a view type.
 * NavigateTo resolves that type from the Ninject kernel, optionally passing a constructor argument
 * named "context". It places the result in the host found by name in the main window and pushes
 * the key onto a history stack. Before the content is replaced, the outgoing view's ICancellable
 * view model has its CancelCommand executed. GoBack walks the same stack.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Interfaces;
using GalaSoft.MvvmLight.Views;
using Ninject;
using Ninject.Parameters;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;

namespace CyvaVan.Win7
{
    public class NavigationService : CyvaVan.Core.Services.INavigationService, GalaSoft.MvvmLight.Views.INavigationService
    {
        #region Private vars

        /// <summary>
        /// Maps a page key to a view type and is filled by Configure; configuring the same key
        /// again replaces its type.
        /// </summary>
        private readonly Dictionary<String, Type> views;

        private readonly IKernel container;

        /// <summary>
        /// Keys of the pages shown, newest on top; the top entry is the current page.
        /// </summary>
        private readonly Stack<String> history;

        private readonly ILog logger;

        private ContentControl mainFrame;

        #endregion

        #region Constructors

        public NavigationService(IKernel kernel)
        {
            logger = this.CreateLogger();
            views = new Dictionary<String, Type>();
            container = kernel;
            history = new Stack<string>();
        }

        #endregion

        #region Privates

        /// <summary>
        /// The host is looked up by name on first use and cached once found. A false result means
        /// the main window has no element named NavigationViewHost, and NavigateTo then changes
        /// nothing.
        /// </summary>
        private Boolean EnsureMainFrame()
        {
            logger.Trace("EnsureMainFrame");

            if (mainFrame == null)
            {
                mainFrame = Application.Current.MainWindow.FindName("NavigationViewHost") as ContentControl;
            }

            return mainFrame != null;
        }

        #endregion

        #region INavigationService

        public String CurrentPageKey { get; private set; }

        public void GoBack()
        {
            logger.Trace("GoBack");
            // Pops the current page, then pops the previous one and navigates to it, which pushes
            // it again. For example, history A,B,C with C on top becomes A,B with B shown. GoBack
            // does nothing with one entry or none, and it rebuilds the page without a context
            // argument.
            if (history.Count > 1)
            {
                history.Pop();
                NavigateTo(history.Pop());
            }
        }

        public void NavigateTo(String pageKey)
        {
            logger.Trace("NavigateTo, pageKey = {0}", pageKey);
            NavigateTo(pageKey, null);
        }

        public void NavigateTo(String pageKey, Object parameter)
        {
            logger.Trace("NavigateTo, pageKey = {0}", pageKey);

            // An unknown key throws before any UI change, so the current page and the history stay
            // as they were.
            if (!views.ContainsKey(pageKey))
            {
                throw new ArgumentException(string.Format("No such page: {0}. Did you forget to call NavigationService.Configure?", pageKey), "pageKey");
            }

            if (EnsureMainFrame())
            {
                // The outgoing page's view model runs its cancel command before its view is
                // replaced.
                if (mainFrame.Content is UserControl)
                {
                    var vm = (mainFrame.Content as UserControl).DataContext as ICancellable;

                    if (vm != null)
                    {
                        vm.CancelCommand.Execute(null);
                    }
                }

                // With a parameter, the kernel passes it to the view constructor's parameter named
                // "context", as in the views' (DeviceViewModelBase context) constructors. Without
                // a parameter, the kernel picks the constructor itself.
                mainFrame.Content = parameter == null ? container.Get(views[pageKey]) : container.Get(views[pageKey], new ConstructorArgument("context", parameter));
                // The key is recorded only after the content has been set, so a missing host
                // leaves the history and CurrentPageKey unchanged.
                history.Push(pageKey);
                CurrentPageKey = pageKey;
            }
        }

        public void Configure(string key, Type pageType)
        {
            lock (views)
            {
                views[key] = pageType;
            }
        }

        /// <summary>
        /// Returns the current page's view model when it is a DeviceViewModelBase, and null for any
        /// other page content.
        /// </summary>
        public DeviceViewModelBase GetCurrentDeviceViewModel()
        {
            var ucCurrent = mainFrame.Content as UserControl;
            if (ucCurrent != null)
            {
                return ucCurrent.DataContext as DeviceViewModelBase;
            }

            return null;
        }
        #endregion
    }
}
