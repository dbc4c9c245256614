/*
 * Vendor ids as Int32 values; None is 0 and Elmetec is 0x1B1C (6940).
 */
namespace CyvaVan.Common.DevicesDefinitions
{
    public enum Vids
    {
        // Not used
        None = 0,

        Elmetec = 0x1B1C
    }
}
