/*
 * Exception for a device status code; its message gives the code in hexadecimal and its
 * Description attribute text, or its name.
 */
namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    public class BarbudaAntiguaStatusCodeException : BarbudaAntiguaException
    {
        private readonly BarbudaAntiguaOutputReportStatus status;

        public BarbudaAntiguaStatusCodeException(BarbudaAntiguaOutputReportStatus status)
        {
            this.status = status;
        }

        public override string Message => $"Status code is {status:X}h ({status.GetDescription()})";
    }
}
