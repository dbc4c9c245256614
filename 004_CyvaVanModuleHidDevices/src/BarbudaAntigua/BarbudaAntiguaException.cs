/*
 * Exception subclass with no state of its own; each constructor forwards any arguments unchanged
 * to the matching Exception constructor.
 */
using System;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    public class BarbudaAntiguaException : Exception
    {
        public BarbudaAntiguaException()
        {
        }

        public BarbudaAntiguaException(String message) : base(message)
        {
        }

        public BarbudaAntiguaException(String message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
