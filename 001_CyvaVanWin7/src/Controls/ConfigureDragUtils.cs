/*
 * Lets any element with the attached AllowDrag property set be dragged as a sensor tile onto a
 * case image or a tile list. A left press records where the press happened, and moving past the
 * system drag threshold starts a blocking WPF drag-and-drop. During the drag, a click-through
 * window follows the cursor, optionally snapped to a grid, and each GiveFeedback updates it and
 * the cursor. A drop on the main window stores the tile's position on the image as fractions of
 * the image size, or marks the tile free. All state sits in static fields shared by every element,
 * so only one drag runs at a time, and Image, TileList and EditableTilesCollection must be set
 * before a drag.
 */
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls;
using CyvaVan.Win7.Utils;
using CyvaVan.Win7.Windows;
using Telerik.Windows.Diagrams.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace CyvaVan.Win7.Controls
{
    public static class ConfigureDragUtils
    {

        /// <summary>
        /// True only while HandleDragStart is inside DoDragDrop, so further mouse moves cannot
        /// start a second drag.
        /// </summary>
        private static bool IsDragging = false;

        /// <summary>
        /// Press point relative to the window root, used only for the drag-threshold check.
        /// </summary>
        private static Point StartPoint = new Point(0, 0);

        /// <summary>
        /// Press point inside the pressed element; subtracting it from a pointer position gives the
        /// tile's top-left corner rather than the cursor.
        /// </summary>
        private static Point StartOffset = new Point(0, 0);

        /// <summary>
        /// Recomputed on each UpdateWindowLocation; CanDrop requires it.
        /// </summary>
        private static bool IsMouseInsideWindow = false;

        /// <summary>
        /// Element that got the left press; cleared on mouse up or leave, so a drag starts only
        /// while the button is still held after pressing that same element.
        /// </summary>
        private static object PressedObject = null;

        /// <summary>
        /// Null outside a drag, and OnDrop does nothing then.
        /// </summary>
        public static ContentPresenter DragElement = null;

        private static ISensorViewModel DragViewModel = null;

        private static Window DragDropWindow = null;

        /// <summary>
        /// Tile's top-left corner in Image coordinates, snapped when IsSnapped is set; OnDrop and
        /// IsOverCaseImage read the last value computed.
        /// </summary>
        private static Point WindowPositionRelateToImage;

        /// <summary>
        /// Time the last drag ended; HandleDragStart ignores starts within 100 ms of it.
        /// </summary>
        private static DateTime Timer;

        public static readonly DependencyProperty AllowDragProperty =
                DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(ConfigureDragUtils),
                                                    new PropertyMetadata(false, AllowDragChanged));

        /// <summary>
        /// The third metadata argument is a coerce callback, and IsSnappedChanged returns the value
        /// unchanged; UpdateWindowLocation reads this property on the dragged element.
        /// </summary>
        public static readonly DependencyProperty IsSnappedProperty =
           DependencyProperty.RegisterAttached("IsSnapped", typeof(bool), typeof(ConfigureDragUtils),
                                               new PropertyMetadata(false, null, IsSnappedChanged));

        public static bool GetAllowDrag(UIElement uiElement)
        {
            if (uiElement == null)
                return false;
            return (bool)uiElement.GetValue(AllowDragProperty);
        }

        public static void SetAllowDrag(UIElement uiElement, bool value)
        {
            if (uiElement == null)
                return;
            uiElement.SetValue(AllowDragProperty, value);

        }

        public static bool GetIsSnaped(UIElement uiElement)
        {
            if (uiElement == null)
                return false;
            return (bool)uiElement.GetValue(IsSnappedProperty);
        }

        public static void SetIsSnapped(UIElement uiElement, bool value)
        {
            if (uiElement == null)
                return;
            uiElement.SetValue(IsSnappedProperty, value);

        }

        private static object IsSnappedChanged(DependencyObject dependencyObject, object newValue)
        {
            return (bool)newValue;
        }

        /// <summary>
        /// The callback runs only when the value actually changes, so handlers are added once;
        /// removal works because a new delegate for the same static method compares equal to the
        /// one added.
        /// </summary>
        private static void AllowDragChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = o as UIElement;
            if (element != null)
            {
                if ((bool)e.NewValue)
                {
                    element.SetValue(AllowDragProperty, true);
                    element.PreviewMouseDown += new MouseButtonEventHandler(AOnPreviewMouseDown);
                    element.PreviewMouseMove += new MouseEventHandler(PreviewMouseMove);
                }
                else
                {
                    element.SetValue(AllowDragProperty, false);
                    element.PreviewMouseDown -= new MouseButtonEventHandler(AOnPreviewMouseDown);
                    element.PreviewMouseMove -= new MouseEventHandler(PreviewMouseMove);
                }
            }
        }

        /// <summary>
        /// With a horizontal threshold of 4, a press at x=100 followed by a move to x=105 gives 5
        /// &gt; 4 and starts the drag; a move to x=104 does not.
        /// </summary>
        private static void PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed &&
                !IsDragging &&
                PressedObject != null &&
                sender.Equals(PressedObject))
            {
                Point mousePos = e.GetPosition(null);

                if (Math.Abs(mousePos.X - StartPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(mousePos.Y - StartPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    HandleDragStart(sender, e);
                }
            }
        }

        /// <summary>
        /// Hooked to the main window's Drop only for the length of a drag, so drops elsewhere never
        /// reach here.
        /// </summary>
        public static void OnDrop(object sender, DragEventArgs e)
        {
            if (DragElement == null)
            {
                return;
            }
            if (IsOverCaseImage())
            {
                // The position change sits between EditItem and CommitEdit so the collection view
                // treats it as one edit.
                EditableTilesCollection.EditItem(DragElement.DataContext);

                // change order
                MoveTileToEnd(DragViewModel);

                // A tile at (150, 75) on a 300 by 150 image is stored as CoordX 0.5 and CoordY
                // 0.5.
                DragViewModel.Position = new ConfigurationTabSensorPosition()
                    {
                        Location = ConfigurationTabSensorLocation.Case,
                        CoordX = WindowPositionRelateToImage.X / ConfigureDragUtils.Image.ActualWidth,
                        CoordY = WindowPositionRelateToImage.Y / ConfigureDragUtils.Image.ActualHeight
                    };

                EditableTilesCollection.CommitEdit();
            }
            else
            {
                DragViewModel.Position = new ConfigurationTabSensorPosition()
                    {
                        Location = ConfigurationTabSensorLocation.Free
                    };
            }
            e.Handled = true;
        }

        /// <summary>
        /// The mouse up and leave handlers added here end the watch for a drag start if the button
        /// is released or the pointer leaves before the threshold is crossed.
        /// </summary>
        private static void AOnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender is UIElement) && e.ChangedButton == MouseButton.Left)
            {
                var element = sender as UIElement;
                StartOffset = Mouse.GetPosition(element);
                StartPoint = e.GetPosition(null);
                PressedObject = sender;
                element.PreviewMouseUp += new MouseButtonEventHandler(MouseUpHandler);
                element.MouseLeave += new MouseEventHandler(MouseLeaveHandler);
            }
        }

        private static void MouseLeaveHandler(object sender, MouseEventArgs e)
        {
            StopWatchingDragStart(sender);
        }

        private static void MouseUpHandler(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                StopWatchingDragStart(sender);
            }
        }

        /// <summary>
        /// Clearing PressedObject stops PreviewMouseMove from starting a drag; the removals undo
        /// the subscriptions made on mouse down.
        /// </summary>
        private static void StopWatchingDragStart(object sender)
        {
            PressedObject = null;
            var element = sender as UIElement;
            if (element != null)
            {
                element.PreviewMouseUp -= new MouseButtonEventHandler(MouseUpHandler);
                element.MouseLeave -= new MouseEventHandler(MouseLeaveHandler);
            }
        }

        public static ItemsControl TileList { get; set; }

        public static FrameworkElement Image { get; set; }

        /// <summary>
        /// Gives the tile the largest order, sorts, then renumbers from zero so it ends up last.
        /// Orders 0, 1, 2 with the tile at 0 become 1, 2, MaxValue after the first step and 0, 1, 2
        /// after renumbering, with the tile at 2. EditableTilesCollection must be an ItemCollection
        /// of ISensorViewModel items for the cast to work.
        /// </summary>
        private static void MoveTileToEnd(ISensorViewModel tile)
        {
            tile.Order = int.MaxValue;
            List<ISensorViewModel> sensorList = (EditableTilesCollection as ItemCollection).Cast<ISensorViewModel>().OrderBy(t => t.Order).ToList();
            int count = sensorList.Count;
            for (int index = 0; index < count; ++index)
            {
                sensorList[index].Order = index;
            }
        }

        public static IEditableCollectionView EditableTilesCollection { get; set; }

        /// <summary>
        /// Requires the sender to be a ContentPresenter whose DataContext is an ISensorViewModel.
        /// </summary>
        private static void HandleDragStart(object sender, MouseEventArgs e)
        {
            if(!IsDragging && DateTime.Now - Timer > TimeSpan.FromMilliseconds( 100 ) )
            {
                IsDragging = true;
                Application.Current.MainWindow.AllowDrop = true;

                DragEventHandler dropHandler = OnDrop;
                Application.Current.MainWindow.Drop += dropHandler;
                DragElement = sender as ContentPresenter;

                DragViewModel = DragElement.DataContext as ISensorViewModel;

                GiveFeedbackEventHandler giveFeedbackHandler = GiveFeedback;
                QueryContinueDragEventHandler queryContinueHandler = QueryContinueDrag;
                DragElement.GiveFeedback += giveFeedbackHandler;
                DragElement.QueryContinueDrag += queryContinueHandler;

                CreateDragDropWindow();
                ConfigureDragUtils.DragDropWindow.Show();

                // Hiding the tile removes it from its old place while the floating window stands
                // in for it.
                DragViewModel.Position = new ConfigurationTabSensorPosition()
                {
                    Location = ConfigurationTabSensorLocation.Hidden
                };

                try
                {
                    // Blocks until the drag ends; OnDrop, GiveFeedback and QueryContinueDrag run
                    // during this call.
                    DragDrop.DoDragDrop(DragElement, DragViewModel, DragDropEffects.Move);
                }
                finally
                {
                    DragElement.GiveFeedback -= giveFeedbackHandler;
                    DragElement.QueryContinueDrag -= queryContinueHandler;
                    CyvaVan.Win7.Controls.ConfigureDragUtils.DestroyDragDropWindow();

                    // A position still marked Hidden means no drop on the case image or elsewhere
                    // in the main window set one, so the tile falls back to Free.
                    if (DragViewModel.Position.Location == ConfigurationTabSensorLocation.Hidden)
                    {
                        DragViewModel.Position = new ConfigurationTabSensorPosition()
                        {
                            Location = ConfigurationTabSensorLocation.Free
                        };
                    }

                    Application.Current.MainWindow.Drop -= dropHandler;
                    Application.Current.MainWindow.AllowDrop = false;
                    DragElement = null;
                    DragViewModel = null;
                    IsDragging = false;
                    // Stamping the end time starts the 100 ms window in which a new drag is
                    // ignored.
                    ConfigureDragUtils.Timer = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Drop is the default, and the drag continues only while the left button is held. LWin
        /// alone, or RWin together with Up or Down, forces a drop even with the button held.
        /// </summary>
        private static void QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            e.Handled = true;
            e.Action = DragAction.Drop;
            if (Keyboard.IsKeyDown(Key.LWin) || (Keyboard.IsKeyDown(Key.RWin) && (Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))))
            {
                e.Action = DragAction.Drop;
            }
            else if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != 0)
                e.Action = DragAction.Continue;
        }

        /// <summary>
        /// Turning off default cursors keeps the Arrow or No cursor chosen by UpdateCursor.
        /// </summary>
        private static void GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // We update the window location every time the user moves the mouse...
            UpdateWindowLocation();
            UpdateCursor();
            e.UseDefaultCursors = false;
            e.Handled = true;
        }

        private static void DestroyDragDropWindow()
        {
            if (DragDropWindow != null)
            {
                DragDropWindow.Close();
                DragDropWindow = null;
            }
        }

        /// <summary>
        /// The extended styles are applied once the window handle exists. WS_EX_TRANSPARENT lets
        /// mouse hit-testing pass through the floating window to the windows beneath it.
        /// </summary>
        private static void CreateDragDropWindow()
        {
            DragDropWindow = new DragWindow(DragElement.DataContext);
            DragDropWindow.Owner = Application.Current.MainWindow;
            DragDropWindow.SourceInitialized += (sender, args) =>
            {
                PresentationSource hwndSource = PresentationSource.FromVisual(DragDropWindow);
                var windowHandle = ((HwndSource)hwndSource).Handle;
                int windowStyle = Win32.GetWindowLong(windowHandle, Win32.GWL_EXSTYLE);
                Win32.SetWindowLong(windowHandle, Win32.GWL_EXSTYLE, windowStyle | Win32.WS_EX_LAYERED | Win32.WS_EX_TRANSPARENT);
            };

            // Update the window's location.
            UpdateWindowLocation();
        }

        private static void UpdateCursor()
        {
            Mouse.SetCursor(CanDrop() ? Cursors.Arrow : Cursors.No);
        }

        /// <summary>
        /// Dropping is allowed only with the pointer inside the main window and the tile's corner
        /// over the image or the tile list.
        /// </summary>
        private static bool CanDrop()
        {
            bool isOverImage = IsOverCaseImage();

            return IsMouseInsideWindow && (isOverImage || IsOverTilesCollection());
        }

        private static bool IsOverCaseImage()
        {
            return new Rect(0, 0, Image.ActualWidth, Image.ActualHeight).Contains(WindowPositionRelateToImage);
        }

        private static bool IsOverTilesCollection()
        {
            Point relativelyPosition = MousePositionUtil.CorrectGetPosition(TileList).Substract(StartOffset);
            return new Rect(0, 0, TileList.ActualWidth, TileList.ActualHeight).Contains(relativelyPosition);
        }

        /// <summary>
        /// GetCursorPos returns device pixels, so dividing by the device transform's scale gives
        /// device-independent units. At 150% scale, a cursor at x=600 becomes 400, and with a
        /// StartOffset of 20 the window's Left is 380. A failed GetCursorPos leaves everything
        /// unchanged.
        /// </summary>
        private static void UpdateWindowLocation()
        {
            if (ConfigureDragUtils.DragDropWindow != null)
            {
                var presentationSource = (PresentationSource)PresentationSource.FromVisual(Application.Current.MainWindow);

                Matrix matrix = presentationSource.CompositionTarget.TransformToDevice;
                var isSnapped = ConfigureDragUtils.GetIsSnaped(DragElement);
                Win32.POINT p;
                if (!Win32.GetCursorPos(out p))
                {
                    return;
                }

                Point p2 = new Point(p.X / matrix.M11 - StartOffset.X, p.Y / matrix.M22 - StartOffset.Y);
                Point currentPosition = MousePositionUtil.CorrectGetPosition(Application.Current.MainWindow);


                IsMouseInsideWindow = new Rect(0, 0, Application.Current.MainWindow.ActualWidth, Application.Current.MainWindow.ActualHeight)
                    .Contains(currentPosition);

                Point imagePosition = Image.TransformToAncestor(Image.Parent as FrameworkElement).Transform(new Point());
                ConfigureDragUtils.WindowPositionRelateToImage = MousePositionUtil.CorrectGetPosition(Image).Substract(StartOffset);

                // Snapping moves the stored corner, and the window is shifted by the same amount
                // so it shows the snapped spot. If an x of 37 snaps to 30, the shift is 7 and the
                // window moves 7 to the left.
                if (isSnapped)
                {
                    Point shift = WindowPositionRelateToImage;

                    ConfigureDragUtils.WindowPositionRelateToImage = ConfigureDragUtils.WindowPositionRelateToImage.SnapToGrid();

                    shift = shift.Substract(ConfigureDragUtils.WindowPositionRelateToImage);

                    p2 = p2.Substract(shift);
                }

                ConfigureDragUtils.WindowPositionRelateToImage.Add(imagePosition);

                ConfigureDragUtils.DragDropWindow.Left = p2.X;
                ConfigureDragUtils.DragDropWindow.Top = p2.Y;
            }
        }

    }
}
