/*
 * Implements IBarbudaDataReader without hardware. Status, firmware and bootloader version strings,
 * device id and the three rail voltages are fixed constants. Fan state, speed, power, temperature
 * state and temperature value are read from the BarbudaDeviceSimulator passed to the constructor.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Module.HidDevices.Barbuda.Definitions;
using CyvaVan.Module.HidDevices.Barbuda.Interface;
using CyvaVan.Module.HidDevices.BarbudaAntigua;

namespace CyvaVan.Module.HidDevices.Barbuda.Mocks
{
    internal class BarbudaDataReaderMock : IBarbudaDataReader
    {
        /// <summary>
        /// BarbudaDeviceMock gives this same simulator to its writer mock, so fan writes show up in
        /// later reads here.
        /// </summary>
        private readonly BarbudaDeviceSimulator deviceSimulator;

        public BarbudaDataReaderMock(BarbudaDeviceSimulator deviceSimulator)
        {
            this.deviceSimulator = deviceSimulator;
        }

        #region IBarbudaDataReader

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

        public UInt32 ReadDeviceId()
        {
            return 0xff;
        }

        public BarbudaFanStateCode[] ReadFanState()
        {
            // Returns the simulator's array itself, which callers index by casting a fan index to
            // int.
            return deviceSimulator.FanStateMask;
        }

        public UInt16 ReadFanSpeed(BarbudaFanIndexType index)
        {
            return deviceSimulator.GetFan(index).Speed;
        }

        public Byte ReadFanPower(BarbudaFanIndexType index)
        {
            return deviceSimulator.GetFan(index).Power;
        }

        public BarbudaTempStateCode[] ReadTempState()
        {
            return deviceSimulator.TempStateMask;
        }

        public Double ReadTempValue(BarbudaTempIndexType index)
        {
            return deviceSimulator.GetTemp(index).Temperature;
        }

        /// <summary>
        /// Each of the three rails maps to a fixed reading, for example Voltage5v gives 5.013; any
        /// other index keeps the initial 0.
        /// </summary>
        public Double ReadVoltageValue(BarbudaVoltageIndexType index)
        {
            double value = 0;

            var voltage = index;

            switch (voltage)
            {
                case BarbudaVoltageIndexType.Voltage12v:
                    value = 11.991;
                    break;
                case BarbudaVoltageIndexType.Voltage5v:
                    value = 5.013;
                    break;
                case BarbudaVoltageIndexType.Voltage3p3v:
                    value = 3.308;
                    break;
            }

            return value;
        }

        /// <summary>
        /// No LED strip state is simulated, so the result is null.
        /// </summary>
        public BarbudaAntigua.LedStripStateCode[] ReadLedStripState() { return null; }

        #endregion
    }
}
