/*
 * Draws a plain chart grid in which the height is split into ten equal rows and the width into as
 * many columns as keep each cell close to square. Only interior lines are drawn, not the outer
 * border. A LineBrush change builds a new one-unit Pen and requests a re-render, and OnRender
 * recomputes every size from the current ActualWidth and ActualHeight. The Pen is static, so every
 * grid draws with the pen built by the latest LineBrush change on any instance.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace CyvaVan.Win7.Controls
{
    public class LiteChartGrid : FrameworkElement
    {
        #region Constructor

        public LiteChartGrid()
        {
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                // An M11 of 1 means no DPI scaling, and only then are pixel snapping and aliased
                // edges switched on so that one-unit lines land on single device pixels. Outside
                // design mode, the main window must already have a presentation source when the
                // grid is constructed.
                if (PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice.M11 == 1)
                {
                    this.SnapsToDevicePixels = true;
                    RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
                }
            }
        }
        #endregion

        #region Public properties

        public SolidColorBrush LineBrush
        {
            get { return (SolidColorBrush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        private const int DEFAULT_VERTICAL_LINES = 10;

        private static void OnLineBrushChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The pen is replaced before invalidation so that the next OnRender call draws with
            // it.
            pen = new Pen((SolidColorBrush)args.NewValue, 1);
            var grid = (LiteChartGrid)obj;
            grid.UpdateLineBrush();
        }

        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(SolidColorBrush), typeof(LiteChartGrid), new FrameworkPropertyMetadata(OnLineBrushChanged));

        #endregion

        #region Overrides of FrameworkElement

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Block sizes are computed on every render, so size changes are picked up.
            // Example: height 200 gives rows of 20; width 310 / 20 = 15.5, rounded to 16 columns
            // of 19.375.
            vBlockSize = ActualHeight / DEFAULT_VERTICAL_LINES;
            // A zero height gives a zero row size, so the guard sets zero columns instead of
            // dividing by zero and the column loop draws nothing.
            hLinesCount = vBlockSize > 0 ? (int)Math.Round(ActualWidth / vBlockSize) : 0;
            hBlockSize = hLinesCount > 0 ? ActualWidth / hLinesCount : 0;

            p0.X = 0;
            p1.X = ActualWidth + 1;

            // Starting at 1 and stopping before the count draws only interior lines: a height of
            // 200 gives nine lines at y = 20, 40, ..., 180.
            for (int i = 1; i < DEFAULT_VERTICAL_LINES; i++)
            {
                p0.Y = p1.Y = vBlockSize * i;
                drawingContext.DrawLine(pen, p0, p1);
            }

            p0.Y = 0;
            p1.Y = ActualHeight;

            for (int i = 1; i < hLinesCount; i++)
            {
                p0.X = p1.X = hBlockSize * i;
                drawingContext.DrawLine(pen, p0, p1);
            }
        }
        
        #endregion

        #region Private methods

        private void UpdateLineBrush()
        {
            InvalidateVisual();
        }
        private Point p0 = new Point(0, 0);
        private Point p1 = new Point(0, 0);

        private int hLinesCount;
        private double vBlockSize;
        private double hBlockSize;

        private static Pen pen;

        #endregion
    }
}
