// Stands in for Telerik's cartesian chart: RadCartesianChart with its axes and series, as the client's XAML declares them.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.Chart
{
    public class RadCartesianChart : Control
    {
        public LinearAxis HorizontalAxis { get; set; }

        public LinearAxis VerticalAxis { get; set; }

        public Collection<ScatterLineSeries> Series { get; } = new Collection<ScatterLineSeries>();
    }

    public class LinearAxis : Control
    {
    }

    public class ScatterLineSeries : Control
    {
    }
}
