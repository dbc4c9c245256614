/*
 * Two-state flag for whether a device is alive; Alive is 0.
 */
namespace CyvaVan.Common.DevicesDefinitions.Common
{
    public enum DeviceAliveStatus
    {
        Alive,
        Dead
    }
}
