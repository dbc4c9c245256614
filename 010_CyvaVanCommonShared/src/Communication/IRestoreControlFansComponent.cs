using System.Threading.Tasks;

namespace CyvaVan.Common.Shared.Communication
{
    /// <summary>
    /// Interface is used only when we have to restore fans on alert. We have this comm interface because the THU may not alway be there, and we still need to restore fans (NeedPreset is send on every device update).
    /// </summary>
    public interface IRestoreControlFansComponent
    {
        /// <summary>
        /// Returns a task so callers can await fan restore after an alert clears.
        /// </summary>
        Task RestoreAllFansFromAlert();
    }
}
