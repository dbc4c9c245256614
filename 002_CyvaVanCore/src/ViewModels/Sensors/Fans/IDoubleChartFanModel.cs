namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// A fan whose dialog shows one of two charts, chosen by the mode being edited.
    /// </summary>
    public interface IDoubleChartFanModel
    {
        FanChartType CurrentChartType();
    }
}
