namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A sensor the service can report as having passed one of its limits.
    /// </summary>
    public interface IAlertStateTile
    {
        bool IsInAlertState { get; set; }
    }
}
