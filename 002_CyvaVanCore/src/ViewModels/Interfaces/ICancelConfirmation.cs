namespace CyvaVan.Core.ViewModels.Interfaces
{
    /// <summary>
    /// A dialog that asks before it is closed without saving; false keeps it open.
    /// </summary>
    public interface ICancelConfirmation
    {
        bool CancelConfirmed();
    }
}
