/*
 * Wraps a report buffer and hands that same array to each visitor, which can fill it in place.
 */
namespace HumanInterfaceDevice.Types
{
    public class ReportData
    {
        public ReportData(byte[] buffer)
        {
            this.Buffer = buffer;
        }

        public byte[] Buffer { get; }

        public void Accept(IBufferVisitor visitor)
        {
            visitor.Visit(this.Buffer);
        }
    }
}
