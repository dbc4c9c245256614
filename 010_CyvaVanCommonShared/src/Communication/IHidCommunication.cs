/*
 * Declares raw byte I/O with a device, where open, close and write return a success flag.
 */
namespace CyvaVan.Common.Shared.Communication
{
    public interface IHidCommunication
    {
        bool OpenConnection();

        bool CloseConnection();

        byte[] ReadData();

        bool WriteData(byte[] data);
    }
}
