/*
 * A device that reports the version of its bootloader.
 */
namespace CyvaVan.Core.ViewModels
{
    public interface IContainsBootloaderVersion
    {
        string BootloaderVersion { get; }
    }
}
