/*
 * Contract with one parameterless method that applies a preset to a device.
 */
namespace CyvaVan.Common.Shared.Communication
{
    public interface IPresetable
    {
        void SetDevicePreset();
    }
}
