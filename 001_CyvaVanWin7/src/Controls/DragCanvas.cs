using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// A canvas whose children marked CanBeDragged follow the mouse while the left button is held.
    /// A dragged child is centred on the mouse, kept inside the canvas and snapped to StepX by
    /// StepY, counted from the left and from the bottom.
    /// </summary>
    public class DragCanvas : Canvas
    {
        /// <summary>
        /// The axes end 5 units before the right and bottom edges.
        /// </summary>
        private const double AxisEndMargin = 5;

        public static readonly DependencyProperty CanBeDraggedProperty =
            DependencyProperty.RegisterAttached("CanBeDragged", typeof(bool), typeof(DragCanvas), new PropertyMetadata(true));

        private UIElement draggedElement;

        public static bool GetCanBeDragged(UIElement element)
        {
            return (bool)element.GetValue(CanBeDraggedProperty);
        }

        public double StepX { get; set; }

        public double StepY { get; set; }

        /// <summary>
        /// A dragged child that ends closer than this to the bottom is put on the bottom.
        /// </summary>
        public double SwitchValue { get; set; }

        /// <summary>
        /// Starts dragging the child of this canvas under the mouse, if it can be dragged, and
        /// gives it focus.
        /// </summary>
        public void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UIElement child = this.FindChild(e.OriginalSource as DependencyObject);
            if (child == null || !GetCanBeDragged(child))
            {
                return;
            }

            this.draggedElement = child;
            child.Focus();
            this.CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.draggedElement == null)
            {
                return;
            }

            Point position = e.GetPosition(this);
            double right = Math.Max(0, this.ActualWidth - AxisEndMargin);
            double bottom = Math.Max(0, this.ActualHeight - AxisEndMargin);
            double x = Snap(Math.Min(Math.Max(position.X, 0), right), this.StepX);
            double fromBottom = Snap(Math.Min(Math.Max(bottom - position.Y, 0), bottom), this.StepY);
            if (fromBottom < this.SwitchValue)
            {
                fromBottom = 0;
            }

            this.draggedElement.SetCurrentValue(LeftProperty, x);
            this.draggedElement.SetCurrentValue(TopProperty, bottom - fromBottom);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (this.draggedElement != null)
            {
                this.draggedElement = null;
                this.ReleaseMouseCapture();
            }
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            this.draggedElement = null;
        }

        private static double Snap(double value, double step)
        {
            return step > 0 && !double.IsInfinity(step) ? Math.Round(value / step) * step : value;
        }

        private UIElement FindChild(DependencyObject element)
        {
            while (element != null && !(element is Visual))
            {
                element = LogicalTreeHelper.GetParent(element);
            }

            while (element != null && VisualTreeHelper.GetParent(element) != this)
            {
                element = VisualTreeHelper.GetParent(element);
            }

            return element as UIElement;
        }
    }
}
