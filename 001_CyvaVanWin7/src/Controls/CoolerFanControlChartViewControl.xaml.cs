/*
 * Draws an editable fan curve on a DragCanvas. Each point in the bound collection becomes a circle
 * with a hover or focus label, adjacent points are joined by lines, one line runs out past each
 * chart edge, and a grid is drawn behind. No pixel position is stored. Every shape coordinate is a
 * two-way binding to a point's Temperature or Percentage, passed through converters that map the
 * sensor's value ranges onto the canvas's current ActualWidth and ActualHeight. The whole child
 * set is rebuilt when PointsSource changes and again on Loaded, since sizes read before layout are
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Win7.Services;
using CyvaVan.Win7.ValueConverters;
using CyvaVan.Win7.ValueConverters.Sensors;

namespace CyvaVan.Win7.Controls
{
    public partial class CoolerFanControlChart
    {
        /// <summary>
        /// Resource key read with SetResourceReference for the point fill and line stroke, so these
        /// follow later changes to the resource.
        /// </summary>
        private const string AppAccentColorKey = "AppAccentColor";
        private const string AppAccentBrushKey = "AppAccentBrush";
        private const string AppForegroundBrushKey = "AppForegroundBrush";

        private const int PointsTriangleSide = 4;
        /// <summary>
        /// Radius in pixels of each point circle; it is also the gap left between a point and the
        /// bottom of its label.
        /// </summary>
        private const int PointsRadius = 5;
        private const int PointsLabelBorderThickness = 1;
        /// <summary>
        /// Label height while a point is only hovered; the label's Y position is always computed
        /// from this height.
        /// </summary>
        private const int PointsHintLabelHeight = 35;
        /// <summary>
        /// Taller label height used while the point has focus.
        /// </summary>
        private const int PointsLabelHeight = 53;
        private const int PointsLabelWidth = 118;
        private const int LinesStrokeThickness = 2;
        /// <summary>
        /// Draw order: grid under lines under points under labels. A visible label is lowered to 5
        /// or 4 by MultiBooleanToVisibilityConverter.
        /// </summary>
        private const int GridZIndex = 1;
        private const int LinesZIndex = 2;
        private const int PointsZIndex = 3;
        private const int PointsLabelZIndex = 5;
        /// <summary>
        /// Number of horizontal grid bands; the vertical line spacing is derived from the resulting
        /// band height.
        /// </summary>
        private const int DEFAULT_VERTICAL_LINES = 10;
        
        /// <summary>
        /// Holds values for chart points
        /// </summary>
        public FanChartSensorPointsCollection PointsSource
        {
            get { return (FanChartSensorPointsCollection) GetValue(PointsSourceProperty); }
            set { SetValue(PointsSourceProperty, value); }
        }
        /// <summary>
        /// Setting this property rebuilds all chart children through OnPointsSourceChanged.
        /// </summary>
        public static readonly DependencyProperty PointsSourceProperty =
            DependencyProperty.Register("PointsSource", typeof(FanChartSensorPointsCollection), typeof(CoolerFanControlChart),
                new PropertyMetadata(OnPointsSourceChanged));

        /// <summary>
        /// Provides convenient access to the User Control's data context.
        /// </summary>
        public ConfigurableAsetekFanSensorViewModel Sensor
        {
            // A direct cast, so a DataContext of another type throws InvalidCastException; a null
            // DataContext fails later, when UpdatePointsSource reads the sensor ranges.
            get { return (ConfigurableAsetekFanSensorViewModel)DataContext; }
        }

        public CoolerFanControlChart()
        {
            InitializeComponent();

            // This 5-pixel offset is matched by the 5-pixel corrections in the converters, the -5
            // X clamp and the grid line shift.
            dragCanvas.Margin = new Thickness(5, 5, 0, 0);
            // The preview event tunnels, so a left press anywhere on the control reaches the
            // canvas handler before child elements see it.
            PreviewMouseLeftButtonDown += dragCanvas.OnMouseLeftButtonDown;
        }

        /// <summary>
        /// A rebuild here runs after layout, so the converters and grid see real canvas sizes.
        /// </summary>
        private void CoolerFanControlChart_Loaded(object sender, RoutedEventArgs e)        
        {
            UpdatePointsSource();            
        }

        private static void OnPointsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CoolerFanControlChart control = (CoolerFanControlChart)d;
            control.UpdatePointsSource();
        }

        /// <summary>
        /// Rebuilds the canvas from scratch: points and labels, step values, the left edge line,
        /// the segments, the right edge line, then the grid. Does nothing while PointsSource is
        /// null.
        /// </summary>
        private void UpdatePointsSource()
        {
            FanChartSensorPointsCollection points = PointsSource;
            if (points == null)
            {
                return;
            }

            // Removes the previous points, lines and grid, so repeated calls don't stack duplicate
            // shapes.
            dragCanvas.Children.Clear();

            foreach (FanSensorChartDataPoint point in points.Points)
            {
                // In read-only mode the points are created but marked as not draggable.
                Path pointView = CreateDataPointView(point, !points.IsReadonlyMode);
                Label labelView = CreatePointLabelView(point, pointView);
                // A focusable point can hold focus, and its IsFocused state keeps the label shown
                // in the taller info style.
                pointView.Focusable = true;

                dragCanvas.Children.Add(pointView);
                dragCanvas.Children.Add(labelView);
            }

            // Pixels per degree over the full width. Example: width 500 with temperatures 20 to 70
            // gives 10.
            dragCanvas.StepX = dragCanvas.ActualWidth / (Sensor.MaxTemperature - Sensor.MinTemperature);
            // Pixels per chart unit over the same height minus 5 that CoolerFanYValueConverter
            // uses. Example: height 305 with range 0 to 100 gives 3.
            dragCanvas.StepY = (dragCanvas.ActualHeight - 5) / (Sensor.MaxChartValue - Sensor.MinChartValue);
            // Nonzero only for ProDeviceFanSensorViewModel. Example: StepY 3 and MinChartValue 0
            // give 0.75 * 3 * 300 = 675.
            dragCanvas.SwitchValue = 0.75 * dragCanvas.StepY * ((Sensor is ProDeviceFanSensorViewModel) ? 300 - Sensor.MinChartValue : 0);

            // Indexing [0] here and Last() below throw if the collection is empty, so at least one
            // point is required.
            ObservableCollection<FanSensorChartDataPoint> chartPoints = points.Points;

            // The first line shows where v = RPMmin is fixed.
            // The point coords do not directly correspond to the (t,v) pairs of the configuration
            // they are just on the line of it. They are at the starting coords of the line
            // the starting coords are the bottom point in the datapoint list + min temperature - 100°.
            // This way it is a line in the general direction of the first actual point.
            // The start temperature is a bit further left to ensure it is outside of the chart area.
            // The angle of the line is the same as between the first two points.
            // This implementation assumes that the bottom point has the left most x-Value.
            Line bottomLine = CreateLineView(chartPoints[0], chartPoints[0]);
            {
                // Only X1 is rebound, to a point 100 degrees left. Y1 and Y2 both stay bound to
                // the first point's Percentage, so the line is horizontal at that height. The X
                // converter clamps any result below -5 to -5, so the line starts at the canvas's
                // left edge.
                FanSensorChartDataPoint dataPointStart = Sensor.LeftBottomPoint;
                dataPointStart.Temperature -= 100;
                bottomLine.SetBinding(Line.X1Property, CreateDatapointBindingX(dataPointStart));
            }
            dragCanvas.Children.Add(bottomLine);

            // n points give n-1 segments. Segment ends share their bindings' sources with the
            // circles, so they follow a point when its values change.
            for (int i = 1; i < chartPoints.Count; i++)
            {
                FanSensorChartDataPoint p0 = chartPoints[i - 1];
                FanSensorChartDataPoint p1 = chartPoints[i];

                dragCanvas.Children.Add(CreateLineView(p0, p1));
            }

            // Draws the last line for the configuration. For the line after the last point I use the same approach as for the first point.
            Line topLine = CreateLineView(chartPoints.Last(), chartPoints.Last());
            {
                // Mirrors the left edge: X2 moves 100 degrees right and is clamped to ActualWidth,
                // while both Y ends stay at the last point's height.
                FanSensorChartDataPoint dataPointEnd = Sensor.RightTopPoint;
                dataPointEnd.Temperature += 100;
                topLine.SetBinding(Line.X2Property, CreateDatapointBindingX(dataPointEnd));
            }
            dragCanvas.Children.Add(topLine);


            // The grid is added last, but its z-index of 1 keeps it below everything else.
            var gridLines = CreateGridLines();
            foreach (Line gridLine in gridLines)
            {
                dragCanvas.Children.Add(gridLine);
            }
        }

        /// <summary>
        /// The ellipse is centred at the geometry origin, so Canvas.Left and Canvas.Top place the
        /// circle's centre exactly on the converted coordinate.
        /// </summary>
        private Path CreateDataPointView(FanSensorChartDataPoint dataPointSource, bool canDrag)
        {
            var point = new Path
            {
                Data = new EllipseGeometry
                {
                    RadiusX = PointsRadius,
                    RadiusY = PointsRadius
                }
            };
            // Theme brush lookup for the fill.
            point.SetResourceReference(Shape.FillProperty, AppAccentColorKey);
            point.SetBinding(Canvas.LeftProperty, CreateDatapointBindingX(dataPointSource));
            point.SetBinding(Canvas.TopProperty, CreateDatapointBindingY(dataPointSource));

            // Handles configurator behaviour
            point.SetValue(DragCanvas.CanBeDraggedProperty, canDrag);
            point.SetValue(Panel.ZIndexProperty, PointsZIndex);

            return point;
        }

        /// <summary>
        /// The label starts at hint height and is collapsed until hover or focus. It is not
        /// hit-test visible, so it never takes mouse input from points under it.
        /// </summary>
        private Label CreatePointLabelView(FanSensorChartDataPoint dataPointSource, Path pointView)
        {
            var label = new Label
            {
                BorderThickness = new Thickness(PointsLabelBorderThickness),
                Height = PointsHintLabelHeight,
                Width = PointsLabelWidth,

                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Top,
                SnapsToDevicePixels = true,
                IsHitTestVisible = false
            };
            // Aliased edges together with SnapsToDevicePixels keep the 1-pixel border sharp.
            RenderOptions.SetEdgeMode(label, EdgeMode.Aliased);

            label.SetBinding(ContentProperty, CreateDatapointLabelContentBindning(dataPointSource));
            Binding labelContentXPosMultiBinding = CreateDatapointBindingX(dataPointSource);
            // Replaces the pixel converter so the label is centred over its point. Example: point
            // X 200 and width 118 give Left 141.
            labelContentXPosMultiBinding.Converter = new PointLabelXValueConverter(dragCanvas, Sensor, label);
            label.SetBinding(Canvas.LeftProperty, labelContentXPosMultiBinding);
            Binding labelContentYPosMultiBinding = CreateDatapointBindingY(dataPointSource);
            // Puts the label's bottom one radius above the point centre. Example: point Y 150
            // gives 150 - 35 - 5 = 110. When focused, the 53-pixel label extends 18 pixels further
            // down.
            labelContentYPosMultiBinding.Converter = new PointLabelYValueConverter(dragCanvas, Sensor, label, PointsRadius);
            label.SetBinding(Canvas.TopProperty, labelContentYPosMultiBinding);

            // Toggling visibility of info panel related to mouse over event on point item
            string pointViewHoverStateEventPath = ReflectionUtil.GetPropertyInfo<Path, bool>(pointView, p => p.IsMouseOver).Name;
            // Property names come from the lambdas, and the bindings watch this point's
            // IsMouseOver and IsFocused.
            string pointViewFocusedEventPath = ReflectionUtil.GetPropertyInfo<Path, bool>(pointView, p => p.IsFocused).Name;
            var hoverStateBinding = new Binding(pointViewHoverStateEventPath) {Source = pointView};
            var focusedStateBinding = new Binding(pointViewFocusedEventPath) { Source = pointView };

            // The converter returns visibility and also restyles the label passed as
            // ConverterParameter.
            var publicPointInfoVisibilityBindingMultiBinding = new MultiBinding();
            publicPointInfoVisibilityBindingMultiBinding.Bindings.Add(hoverStateBinding);
            publicPointInfoVisibilityBindingMultiBinding.Bindings.Add(focusedStateBinding);
            publicPointInfoVisibilityBindingMultiBinding.Converter = new MultiBooleanToVisibilityConverter();
            publicPointInfoVisibilityBindingMultiBinding.ConverterParameter = label;
            label.SetBinding(Label.VisibilityProperty, publicPointInfoVisibilityBindingMultiBinding);

            // Handles configurator behaviour
            label.SetValue(DragCanvas.CanBeDraggedProperty, false);
            // Labels stay at the highest base z-index so they draw over points and lines.
            label.SetValue(Canvas.ZIndexProperty, PointsLabelZIndex);

            return label;
        }

        /// <summary>
        /// Both ends are two-way bound to the given points. Lines are not draggable, so these
        /// bindings only carry values from the points to the line.
        /// </summary>
        private Line CreateLineView(FanSensorChartDataPoint p1, FanSensorChartDataPoint p2)
        {
            var line = new Line
            {
                StrokeThickness = LinesStrokeThickness
            };
            line.SetResourceReference(Shape.StrokeProperty, AppAccentColorKey);
            line.SetBinding(Line.X1Property, CreateDatapointBindingX(p1));
            line.SetBinding(Line.Y1Property, CreateDatapointBindingY(p1));
            line.SetBinding(Line.X2Property, CreateDatapointBindingX(p2));
            line.SetBinding(Line.Y2Property, CreateDatapointBindingY(p2));

            // Handles configurator behaviour
            line.SetValue(DragCanvas.CanBeDraggedProperty, false);
            line.SetValue(Canvas.ZIndexProperty, LinesZIndex);

            return line;
        }

        /// <summary>
        /// Builds the label text from the raw values: the pixel converters are removed so the
        /// content converter gets Temperature and Percentage, not canvas coordinates.
        /// </summary>
        private MultiBinding CreateDatapointLabelContentBindning(FanSensorChartDataPoint source)
        {
            var labelContentMultiBinding = new MultiBinding { Converter = new PointLabelContentValueConverter(Sensor) };
            Binding label1Binding = CreateDatapointBindingX(source);
            label1Binding.Converter = null;
            labelContentMultiBinding.Bindings.Add(label1Binding);
            var label2Binding = CreateDatapointBindingY(source);
            label2Binding.Converter = null;
            labelContentMultiBinding.Bindings.Add(label2Binding);
            return labelContentMultiBinding;
        }

        /// <summary>
        /// Binds Temperature to a horizontal pixel position, with the property name taken from the
        /// lambda as the binding path.
        /// </summary>
        private Binding CreateDatapointBindingX(FanSensorChartDataPoint source)
        {
            string path = ReflectionUtil.GetPropertyInfo<FanSensorChartDataPoint, double>(source, s => source.Temperature).Name;
            Binding binding = CreateDatapointBinding(source, path);
            binding.Converter = new CoolerFanXValueConverter(dragCanvas, Sensor);
            return binding;
        }

        /// <summary>
        /// Binds Percentage to a vertical pixel position, inverted so larger values sit higher.
        /// </summary>
        private Binding CreateDatapointBindingY(FanSensorChartDataPoint source)
        {
            string path = ReflectionUtil.GetPropertyInfo<FanSensorChartDataPoint, double>(source, s => source.Percentage).Name;
            Binding binding = CreateDatapointBinding(source, path);
            binding.Converter = new CoolerFanYValueConverter(dragCanvas, Sensor);
            return binding;
        }

        /// <summary>
        /// With TwoWay, a change to a bound Canvas.Left or Canvas.Top runs through ConvertBack and
        /// writes the new value into the data point.
        /// </summary>
        private Binding CreateDatapointBinding(FanSensorChartDataPoint source, string path)
        {
            return new Binding(path) { Source = source, Mode = BindingMode.TwoWay };
        }

        /// <summary>
        /// Sizes grow by 5 to cover the margin offset. Spacing is chosen so the cells are nearly
        /// square. Example: 500x300 canvas gives width 505, height 305, stepY 30.5, round(16.56) =
        /// 17 columns with stepX about 29.7. That makes 9 horizontal and 16 vertical lines.
        /// </summary>
        private List<Line> CreateGridLines()
        {

            var lines = new List<Line>();
            double width = dragCanvas.ActualWidth + 5;
            double height = dragCanvas.ActualHeight + 5;
            double stepY = height / DEFAULT_VERTICAL_LINES;
            double verticalLineCount = (int)Math.Round(width / stepY);
            double stepX = width / verticalLineCount;

            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);

            p1.X = 0;
            // Horizontal lines run across the full enlarged width plus one pixel.
            p2.X = width + 1;

            for (int i = 1; i < DEFAULT_VERTICAL_LINES; ++i)
            {
                // The extra 0.5 puts each 1-pixel line on a pixel centre so it isn't blurred
                // across two rows.
                p1.Y = p2.Y = stepY * i + 0.5;
                lines.Add(CreateDefaultGridLine(p1, p2));
            }

            p1.Y = 0;
            p2.Y = height;

            for (int i = 1; i < verticalLineCount; ++i)
            {
                p1.X = p2.X = stepX * i + 0.5;
                lines.Add(CreateDefaultGridLine(p1, p2));
            }
            return lines;
        }

        /// <summary>
        /// Subtracts 5 from every coordinate, moving the grid back by the canvas margin so it lines
        /// up with the converters' origin. FindResource throws if StripLinesStyle can't be found.
        /// </summary>
        private Line CreateDefaultGridLine(Point p0, Point p1)
        {
            var gridLine = new Line
            {
                X1 = p0.X - 5,
                Y1 = p0.Y - 5,
                X2 = p1.X - 5,
                Y2 = p1.Y - 5,
                StrokeThickness = 1
            };
            gridLine.Style = (Style)FindResource("StripLinesStyle");
            gridLine.SetValue(DragCanvas.CanBeDraggedProperty, false);
            gridLine.SetValue(Canvas.ZIndexProperty, GridZIndex);
            return gridLine;
        }

        /// <summary>
        /// Shows the label while its point is hovered or focused. The z-index becomes 4 when
        /// focused and 5 when only hovered, so a hovered label draws above a focused one. Focus
        /// wins for background and height. When neither is true the label collapses and keeps its
        /// last style.
        /// </summary>
        private class MultiBooleanToVisibilityConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                Visibility visibility = Visibility.Collapsed;

                bool mouseOver = (bool) values[0];
                bool pointFocused = (bool) values[1];

                var zindex = PointsZIndex + 2 - (pointFocused ? 1 : 0);
                var pointInfo = parameter as Label;

                if (mouseOver || pointFocused)
                {
                    visibility = Visibility.Visible;
                    if (pointInfo != null)
                        pointInfo.SetValue(Panel.ZIndexProperty, zindex);
                }

                if (pointFocused)
                {
                    pointInfo.SetResourceReference(BackgroundProperty, "customPointInfoBrush");
                    pointInfo.Height = PointsLabelHeight;
                }
                else if (mouseOver)
                {
                    pointInfo.SetResourceReference(BackgroundProperty, "customPointHintBrush");
                    pointInfo.Height = PointsHintLabelHeight;
                }

                return visibility;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Linear map between [MinValue, MaxValue] and [0, axis length]. The length is read from
        /// the canvas on every call, so results follow resizes when bindings re-evaluate. Equal min
        /// and max divide by zero and give infinity or NaN.
        /// </summary>
        private abstract class CoolerFanValueConverterBase : IValueConverter
        {
            protected DragCanvas Canvas
            {
                get;
                private set;
            }
            
            protected double MinValue
            {
                get;
                private set;
            }

            protected double MaxValue
            {
                get;
                private set;
            }

            public CoolerFanValueConverterBase(DragCanvas canvas, double minValue, double maxValue)
            {
                Canvas = canvas;
                MinValue = minValue;
                MaxValue = maxValue;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The bound source value must be a double, or the cast throws.
                return DoConvert((double) value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return DoConvertBack((double) value);
            }

            /// <summary>
            /// Example: range 20 to 70 and axis 500. Value 45 gives a relative 0.5, then 250;
            /// DoConvertBack(250) returns 45.
            /// </summary>
            public virtual double DoConvert(double value)
            {
                double relativeValue = (value - MinValue) / (MaxValue - MinValue);
                return relativeValue * DoGetAxisLength();
            }

            public virtual double DoConvertBack(double value)
            {
                double relativeValue = value / DoGetAxisLength();
                return (MaxValue - MinValue) * relativeValue + MinValue;
            }

            protected abstract double DoGetAxisLength();
        }

        /// <summary>
        /// The axis length is ActualWidth minus 5. Only the forward direction is clamped, to [-5,
        /// ActualWidth], so off-range temperatures are pinned to the canvas edges.
        /// </summary>
        private class CoolerFanXValueConverter : CoolerFanValueConverterBase
        {
            public CoolerFanXValueConverter(DragCanvas canvas, ConfigurableAsetekFanSensorViewModel sensor)
                : base(canvas, sensor.MinTemperature, sensor.MaxTemperature)
            {
            }

            protected override double DoGetAxisLength()
            {
                return Canvas.ActualWidth - 5;
            }

            public override double DoConvert(double value)
            {
                var minValue = -5;
                var maxValue = Canvas.ActualWidth;
                var translateRes = base.DoConvert(value);

                if (translateRes < minValue)
                    return minValue;          
                if (translateRes > maxValue)
                    return maxValue;               
                return translateRes;
            }
       
        }

        /// <summary>
        /// Flipped because canvas Y grows downward: MinValue maps to the bottom and MaxValue to 0.
        /// Example: axis 300 and range 0 to 100, so 25 maps to 300 - 75 = 225, and ConvertBack(225)
        /// returns 25.
        /// </summary>
        private class CoolerFanYValueConverter : CoolerFanValueConverterBase
        {
            public CoolerFanYValueConverter(DragCanvas canvas, ConfigurableAsetekFanSensorViewModel sensor)
                : base(canvas, sensor.MinChartValue, sensor.MaxChartValue)
            {
            }

            protected override double DoGetAxisLength()
            {
                return Canvas.ActualHeight - 5;
            }

            public override double DoConvert(double value)
            {
                double translatedValue = base.DoConvert(value);
                return DoGetAxisLength() - translatedValue;
            }

            public override double DoConvertBack(double value)
            {
                double translatedValue = DoGetAxisLength() - value;
                return base.DoConvertBack(translatedValue);
            }
        }

        /// <summary>
        /// Reuses the point X mapping, clamp included, and shifts left by half the label width so
        /// the label is centred.
        /// </summary>
        private class PointLabelXValueConverter : OneWayValueConverter
        {
            private readonly CoolerFanXValueConverter pointXConverter;
            private readonly Label label;

            public PointLabelXValueConverter(DragCanvas canvas, ConfigurableAsetekFanSensorViewModel sensor, Label control)
            {
                pointXConverter = new CoolerFanXValueConverter(canvas, sensor);
                label = control;
            }

            protected override object DoConvert(object value, object parameter)
            {
                double pointX = pointXConverter.DoConvert((double) value);
                return pointX - label.Width/2;
            }
        }

        /// <summary>
        /// Reuses the inverted point Y mapping and lifts the label by the hint height plus the
        /// radius gap.
        /// </summary>
        private class PointLabelYValueConverter : OneWayValueConverter
        {
            private readonly CoolerFanYValueConverter pointYConverter;
            private readonly Label label;
            private readonly int margin;

            public PointLabelYValueConverter(DragCanvas canvas, ConfigurableAsetekFanSensorViewModel sensor,
                Label control, int pointRadius)
            {
                pointYConverter = new CoolerFanYValueConverter(canvas, sensor);
                label = control;
                margin = pointRadius;
            }

            protected override object DoConvert(object value, object parameter)
            {
                double pointY = pointYConverter.DoConvert((double) value);
                return pointY - PointsHintLabelHeight - margin;
            }
        }

        /// <summary>
        /// Formats "temperature unit: value unitKey", rounding both numbers with MathUtil.Round.
        /// The Y unit is the YAxisMeasurementUnitKey string appended as it is.
        /// </summary>
        private class PointLabelContentValueConverter : OneWayMultiValueConverter
        {
            private const string MeasurementUnitPercentKey = "MeasurementUnit.Percent";

            /// <summary>
            /// Static, so one converter instance is shared by all labels.
            /// </summary>
            private static readonly TemperatureTypeConverter TemperatureUnitConverter = new TemperatureTypeConverter();
            private static readonly LocalizationService Localizer = new LocalizationService();

            private readonly ConfigurableAsetekFanSensorViewModel fanSensor;

            public PointLabelContentValueConverter(ConfigurableAsetekFanSensorViewModel sensor)
            {
                fanSensor = sensor;
            }

            public override object DoConvert(object[] values, object parameter)
            {
                // The values arrive in order: Temperature first, then Percentage, as set in
                // CreateDatapointLabelContentBindning.
                var tempDbl = (double)values[0];
                var percentValue = (double)values[1];
                return string.Format("{0} {1}: {2} {3}",
                    MathUtil.Round(tempDbl), TemperatureUnitConverter.ConvertToString(fanSensor.CurrentTemperatureType),
                    MathUtil.Round(percentValue),
                    fanSensor.YAxisMeasurementUnitKey);
            }
        }
    }
}
