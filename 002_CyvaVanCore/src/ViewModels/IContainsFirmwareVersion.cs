/*
 * A device that reports the version of the firmware it runs.
 */
namespace CyvaVan.Core.ViewModels
{
    public interface IContainsFirmwareVersion
    {
        string FirmwareVersion { get; }
    }
}
