/*
 * Turns raw bytes from a device into a parsed object.
 */
namespace CyvaVan.Module.HidDevices.Core
{
    public interface IResponseParser
    {
        object Parse(byte[] rawData);
    }
}
