using System;
using System.Linq;
using CyvaVan.Common.Shared.Communication;
using HidSharp;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// One request and its reply at a time over the device's HID reports. The device is opened
    /// on the first request. As an IHidCommunication, failures come back as false or null.
    /// </summary>
    internal class ProDeviceHidCommunicationHandler : IHidCommunication, IDisposable
    {
        private readonly HidDevice hidDevice;
        private HidStream stream;

        public ProDeviceHidCommunicationHandler(HidDevice hidDevice)
        {
            this.hidDevice = hidDevice;
        }

        public HidDevice HidDevice
        {
            get { return this.hidDevice; }
        }

        /// <summary>
        /// The request goes after the report id byte 0 of an output report; the reply comes back
        /// without its report id.
        /// </summary>
        public byte[] WriteRead(byte[] request)
        {
            lock (this)
            {
                if (this.stream == null)
                {
                    this.stream = this.hidDevice.Open();
                }

                var report = new byte[this.hidDevice.GetMaxOutputReportLength()];
                Array.Copy(request, 0, report, 1, Math.Min(request.Length, report.Length - 1));
                this.stream.Write(report);
                return this.stream.Read().Skip(1).ToArray();
            }
        }

        public bool OpenConnection()
        {
            lock (this)
            {
                try
                {
                    this.stream = this.stream ?? this.hidDevice.Open();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public bool CloseConnection()
        {
            this.Close();
            return true;
        }

        public byte[] ReadData()
        {
            lock (this)
            {
                try
                {
                    return this.stream?.Read();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public bool WriteData(byte[] data)
        {
            lock (this)
            {
                try
                {
                    this.stream?.Write(data);
                    return this.stream != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public void Close()
        {
            lock (this)
            {
                this.stream?.Dispose();
                this.stream = null;
            }
        }

        public void Dispose()
        {
            this.Close();
        }
    }
}
