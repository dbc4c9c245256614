/*
 * Lets code work on a report's raw byte buffer through ReportData.Accept.
 */
namespace HumanInterfaceDevice.Types
{
    public interface IBufferVisitor
    {
        void Visit(byte[] buffer);
    }
}
