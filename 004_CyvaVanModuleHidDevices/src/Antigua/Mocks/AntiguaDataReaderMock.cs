/*
 * Test double for the Antigua data reader that returns fixed values without touching hardware: an
 * OK status, set version strings, device ID 255, and null for the LED strip state.
 */
using CyvaVan.Module.HidDevices.Antigua.Interface;
using CyvaVan.Module.HidDevices.BarbudaAntigua;

namespace CyvaVan.Module.HidDevices.Antigua.Mocks
{
    internal class AntiguaDataReaderMock : IAntiguaDataReader
    {
        public BarbudaAntiguaOutputReportStatus ReadStatus()
        {
            return BarbudaAntiguaOutputReportStatus.STATUS_OK;
        }

        public string ReadFirmwareVersion()
        {
            return "0.1.0";
        }

        public string ReadBootloaderVersion()
        {
            return "0.1.1";
        }

        public uint ReadDeviceId()
        {
            return 255;
        }

        public LedStripStateCode[] ReadLedStripState()
        {
            // Callers must handle a null strip state here.
            return null;
        }
    }
}
