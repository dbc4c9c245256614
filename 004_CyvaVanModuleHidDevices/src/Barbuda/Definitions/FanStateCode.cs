/*
 * Byte codes for a fan's state: unavailable, 3-pin or 4-pin.
 */
namespace CyvaVan.Module.HidDevices.Barbuda.Definitions
{
    enum FanStateCode: byte
    {
        FAN_STATE_UNAVAILABLE = 0x00,
        FAN_STATE_3PIN = 0x01,
        FAN_STATE_4PIN = 0x02
    }
}
