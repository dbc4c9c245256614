namespace CyvaVan.Core.ViewModels.PSU
{
    /// <summary>
    /// A power supply whose rails and fan the client shows.
    /// </summary>
    public interface IPSUViewModel
    {
    }
}
