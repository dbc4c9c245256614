namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// ValueHistory charts the readings; Interactive shows the curve the user edits.
    /// </summary>
    public enum FanChartType
    {
        ValueHistory,
        Interactive,
    }
}
