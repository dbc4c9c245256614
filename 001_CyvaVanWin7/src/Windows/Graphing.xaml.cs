/*
 * A graphing window that holds an IGraphingService and forwards its UI events to it. State changes
 * go to CorrectWindowState, and the close button goes to Toggle. A title drag runs DragMove
 * followed by TryDock, and releasing the left button on the title calls
 * GraphingWindowOnMouseLeftButtonUp. The window is kept out of the taskbar and does not take
 * activation when first shown.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Core.Services;
using CyvaVan.Win7;
using CyvaVan.Common.Shared.Extensions;

namespace CyvaVan.Win7.Windows
{
    /// <summary>
    /// Interaction logic for Graphing.xaml
    /// </summary>
    public partial class Graphing
    {
        private IGraphingService graphingService;
        private ILog logger;

        public Graphing(IGraphingService graphing)
        {
            logger = this.CreateLogger();
            logger.Trace("Graphing.ctor+");

            InitializeComponent();

            graphingService = graphing;

            ShowInTaskbar = false;
            ShowActivated = false;

            logger.Trace("Graphing.ctor-");
        }

        public IGraphingService Service
        {
            get
            {
                return graphingService;
            }
        }

        #region UI events

        protected override void OnStateChanged(EventArgs e)
        {
            logger.Trace("OnStateChanged, WindowState = {0}", WindowState.ToString());
            // The base call raises StateChanged first, so subscribers see the new state before the
            // service is asked to correct it.
            base.OnStateChanged(e);
            graphingService.CorrectWindowState(WindowState);
        }

        private void WindowCloseButton_Click(Object sender, RoutedEventArgs e)
        {
            logger.Trace("WindowCloseButton_Click");
            // The close button does not close the window; the service's Toggle decides what
            // happens.
            graphingService.Toggle();
        }

        private void WindowDragMove(object sender, MouseButtonEventArgs e)
        {
            // DragMove returns only when the mouse button is released, so TryDock sees the
            // window's final position.
            DragMove();
            graphingService.TryDock();
        }

        private void WindowTitleLeftMouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            logger.Trace("WindowTitleLeftMouseButtonUp");
            graphingService.GraphingWindowOnMouseLeftButtonUp();
        }
        #endregion
    }
}
