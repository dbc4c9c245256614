/*
 * Adapts a Barbuda/Antigua HID device to IHidCommunication, turning failures of open, read and
 * write into false or null results instead of exceptions, and owning the device so that Dispose
 * releases it.
 */
using CyvaVan.Common.Shared.Communication;
using HumanInterfaceDevice;
using System;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    internal class BarbudaAntiguaHidCommunication : IHidCommunication
    {
        private readonly BarbudaAntiguaHidDevice hidDevice;

        public BarbudaAntiguaHidCommunication(BarbudaAntiguaHidDevice hidDevice)
        {
            this.hidDevice = hidDevice;
        }

        public bool OpenConnection()
        {
            try
            {
                // Opened for shared read and write, so other handles to the same device are not
                // locked out.
                hidDevice.Open(HidDeviceAccess.ReadWriteNonExclusive);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool CloseConnection()
        {
            hidDevice.Close();
            return true;
        }

        public byte[] ReadData()
        {
            try
            {
                return hidDevice.GetInputReportData();
            }
            catch (Exception)
            {
                // Null signals a failed read.
                return null;
            }
        }

        public bool WriteData(byte[] data)
        {
            try
            {
                hidDevice.SendOutputReportData(data);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            hidDevice.Dispose();
        }
    }
}
