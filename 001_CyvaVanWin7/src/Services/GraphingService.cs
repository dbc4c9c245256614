/*
 * Keeps a second graphing window docked to the right edge of the application's main window, or
 * lets it float free. Toggle creates, hides or reshows that window. While it is attached, the main
 * window owns it, and that window's LocationChanged and SizeChanged handlers keep it beside the
 * main window at the same height. Attach, Detach and their Try and Dock variants switch between
 * the two modes, and DistanceOfDocking decides whether the window is close enough to dock. When
 * the graphing window closes, its position is saved and the field is cleared, so the next Toggle
 * builds a new window.
 */
using System.Windows;
using CyvaVan.Win7.Utils;

using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using CyvaVan.Win7.Windows;
using System;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Extensions;

namespace CyvaVan.Win7.Services
{
    public class GraphingService : IGraphingService
    {
        /// <summary>
        /// Largest gap, on each axis, at which DistanceOfDocking still counts the graphing window
        /// as dockable.
        /// </summary>
        private const int DEFAULT_DOCKING_DISTANCE = 50;
        /// <summary>
        /// Gap that SetGraphingWndPosition leaves between the main window's right edge and the
        /// docked graphing window.
        /// </summary>
        private const int DEFAULT_WINDOW_PADDING = 2;

        /// <summary>
        /// Captured from Application.Current.MainWindow on the first Toggle. Attach, Detach,
        /// DistanceOfDocking and the subscribe helpers use it directly, so Toggle has to run before
        /// them.
        /// </summary>
        private Window MainWindow;
        /// <summary>
        /// Null until the first Toggle, and null again after OnGraphClosed, which makes the next
        /// Toggle build a fresh window.
        /// </summary>
        private Window GraphingWindow;
        /// <summary>
        /// State last acted on by CorrectWindowState. It starts at the enum default, Normal, and
        /// changes only when that method goes on to call Toggle.
        /// </summary>
        private WindowState graphingWindowState;

        /// <summary>
        /// Starts true, so the first Toggle opens the window docked and owned by the main window.
        /// </summary>
        private bool isAttached = true;
        private bool isHided = false;

        /// <summary>
        /// Last position of a closed graphing window, saved in OnGraphClosed and used to place a
        /// detached window that Toggle rebuilds.
        /// </summary>
        private double left = Double.MinValue;
        private double top = Double.MinValue;

        private ILog logger;

        public GraphingViewModel ViewModel
        {
            get
            {
                if (GraphingWindow == null) return null;
                return GraphingWindow.DataContext as GraphingViewModel;
            }
        }

        public bool IsHided
        {
            get { return isHided; }
            set { isHided = value; }
        }

        public bool IsAttached
        {
            get { return isAttached; }
        }

        /// <summary>
        /// Compares the main window's top-right corner with the graphing window's top-left corner.
        /// Example: main Left 100 and Width 800 give X 900; graph Left 930 differs by 30 and graph
        /// Top 140 against main Top 100 differs by 40, so both are under 50 and the result is true.
        /// Graph Left 960 would differ by 60 and give false.
        /// </summary>
        public bool DistanceOfDocking
        {
            get
            {
                var main = new Point(MainWindow.Left + MainWindow.Width, MainWindow.Top);
                var graph = new Point(GraphingWindow.Left, GraphingWindow.Top);

                return Math.Abs(main.X - graph.X) < DEFAULT_DOCKING_DISTANCE
                    && Math.Abs(main.Y - graph.Y) < DEFAULT_DOCKING_DISTANCE;
            }
        }

        public GraphingService()
        {
            this.logger = this.CreateLogger();
        }

        /// <summary>
        /// Three cases. With no window, it builds one, then either docks it or places it at the
        /// saved position before showing it. A visible window is hidden. A hidden window is
        /// reshown, and snapped back beside the main window first if it is attached.
        /// </summary>
        public void Toggle()
        {
            this.logger.Trace("Toggle+");

            if (MainWindow == null)
                MainWindow = Application.Current.MainWindow;

            if (GraphingWindow == null)
            {
                GraphingWindow = new Graphing(this);
                if (isAttached)
                {
                    GraphingWindow.Owner = MainWindow;

                    SubscribeMovingWithMain();
                    ResizeWithMain();
                }
                else
                {
                    GraphingWindow.Top = top;
                    GraphingWindow.Left = left;
                }

                this.logger.Trace("GraphingWindow.Show");
                GraphingWindow.Show();

                // OnGraphClosed clears GraphingWindow, so a closed window leads to construction on
                // the next call instead of Show.
                GraphingWindow.Closed += OnGraphClosed;
            }
            else if (GraphingWindow.IsVisible)
            {
                // Hidden windows stop following the main window. The reshow branch below
                // subscribes again, which keeps the handlers from being added twice.
                UnSubscribeMovingWithMain();

                this.logger.Trace("GraphingWindow.Hide");
                GraphingWindow.Hide();
            }
            else
            {
                if (isAttached)
                {
                    SubscribeMovingWithMain();
                    // Called with no event arguments so the window jumps to the main window's
                    // current place, which may have changed while it was hidden.
                    MoveWithMain();
                }

                this.logger.Trace("GraphingWindow.Show");
                GraphingWindow.Show();
            }

            this.logger.Trace("Toggle-");
        }

        /// <summary>
        /// Expects Toggle to have created the window. The size and position snap runs even when the
        /// window is already attached.
        /// </summary>
        public void Attach()
        {
            this.logger.Trace("Attach+");

            if (!isAttached)
            {
                SubscribeMovingWithMain();
                GraphingWindow.Owner = MainWindow;
                isAttached = true;
            }

            // Runs after isAttached is set, because ResizeWithMain unsubscribes instead of moving
            // when the window is not attached.
            ResizeWithMain();

            this.logger.Trace("Attach-");
        }

        /// <summary>
        /// Docks only a visible, detached window that is within the docking distance, and reports
        /// whether it did.
        /// </summary>
        public bool TryAttach()
        {
            var result = false;
            if (!isAttached && GraphingWindow.IsVisible && DistanceOfDocking)
            {
                Attach();
                result = true;
            }
            return result;
        }

        public void Detach()
        {
            this.logger.Trace("Detach+");

            if (isAttached)
            {
                UnSubscribeMovingWithMain();
                GraphingWindow.Owner = null;
                isAttached = false;
            }

            this.logger.Trace("Detach-");
        }

        /// <summary>
        /// Undocks only a visible, attached window and reports whether it did. A hidden window
        /// stays as it is.
        /// </summary>
        public bool TryDetach()
        {
            var result = false;
            if (isAttached && GraphingWindow.IsVisible)
            {
                Detach();
                result = true;
            }
            return result;
        }

        /// <summary>
        /// After a drag ends near the docking spot, puts an attached window back at its exact
        /// docked position.
        /// </summary>
        public void GraphingWindowOnMouseLeftButtonUp()
        {
            logger.Trace("GraphingWindowOnMouseLeftButtonUp");

            if (isAttached && DistanceOfDocking)
            {
                SetGraphingWndPosition();
            }
        }

        /// <summary>
        /// Unlike TryAttach, this detaches whenever the window is hidden or too far away, and
        /// attaches otherwise.
        /// </summary>
        public void TryDock()
        {
            if (GraphingWindow.IsVisible && DistanceOfDocking)
            {
                Attach();
                return;
            }
            Detach();
        }

        /// <summary>
        /// Acts only on a change of state, and only when the window is attached or IsHided is set.
        /// A change to Minimized is ignored when the window is already Hidden. Example: recorded
        /// Normal, state Minimized, attached and visible window: the state is recorded and Toggle
        /// hides the window; a later Normal then differs and Toggle shows it again.
        /// </summary>
        public void CorrectWindowState(WindowState state)
        {
            if (graphingWindowState != state)
            {
                if (isAttached || isHided)
                {
                    if (state != WindowState.Minimized || GraphingWindow.Visibility != Visibility.Hidden)
                    {
                        graphingWindowState = state;
                        Toggle();
                    }
                }
            }
        }

        #region Private methods

        /// <summary>
        /// Saves the position for a later detached rebuild. The main-window handlers stay
        /// subscribed here, but MoveWithMain and ResizeWithMain remove themselves on their next
        /// call because GraphingWindow is null.
        /// </summary>
        private void OnGraphClosed(object sender, EventArgs e)
        {
            this.logger.Trace("OnGraphClosed+");

            left = GraphingWindow.Left;
            top = GraphingWindow.Top;

            GraphingWindow.Closed -= OnGraphClosed;
            GraphingWindow = null;

            this.logger.Trace("OnGraphClosed-");
        }

        private void SubscribeMovingWithMain()
        {
            logger.Trace("SubscribeMovingWithMain");

            MainWindow.LocationChanged += MoveWithMain;
            MainWindow.SizeChanged += ResizeWithMain;
        }

        private void UnSubscribeMovingWithMain()
        {
            logger.Trace("UnSubscribeMovingWithMain");

            MainWindow.LocationChanged -= MoveWithMain;
            MainWindow.SizeChanged -= ResizeWithMain;
        }

        /// <summary>
        /// Also serves as an event handler. If the window is gone or detached when an event
        /// arrives, it unsubscribes both handlers instead of moving anything.
        /// </summary>
        private void MoveWithMain(object obj = null, EventArgs e = null)
        {
            if (GraphingWindow != null && isAttached)
            {
                SetGraphingWndPosition();
            }
            else UnSubscribeMovingWithMain();
        }

        private void ResizeWithMain(object obj = null, EventArgs e = null)
        {
            if (GraphingWindow != null && isAttached)
            {
                SetGraphingWndPosition();
                if (GraphingWindow.Height != MainWindow.Height)
                    GraphingWindow.Height = MainWindow.Height;
            }
            else UnSubscribeMovingWithMain();
        }

        /// <summary>
        /// Uses the main window's RestoreBounds, so the docked spot is taken from its normal-state
        /// bounds even while it is maximized or minimized. Example: RestoreBounds Left 100, Width
        /// 800, Top 50 put the graphing window at Left 902, Top 50.
        /// </summary>
        private void SetGraphingWndPosition()
        {
            GraphingWindow.Left = MainWindow.RestoreBounds.Left + MainWindow.RestoreBounds.Width + DEFAULT_WINDOW_PADDING;
            GraphingWindow.Top = MainWindow.RestoreBounds.Top;
        }

        #endregion // Private methods
    }
}
