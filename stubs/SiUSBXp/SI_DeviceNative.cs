// Stands in for the USB bridge library's device base class: a guarded request/reply exchange, retried once on failure.
using System;
using SIUSBXpWrapper;

namespace SiUSBXpWrapper
{
    public abstract class SI_DeviceNative
    {
        private int index;

        protected SI_DeviceNative(string name, string vid, string pid, string serial, int index)
        {
            this.Name = name;
            this.Vid = vid;
            this.Pid = pid;
            this.Serial = serial;
            this.index = index;
            this.RestartEnabled = true;
            this.OnIndexChanged();
        }

        public string Name { get; private set; }

        public string Vid { get; private set; }

        public string Pid { get; private set; }

        public string Serial { get; private set; }

        /// <summary>
        /// The driver index; it changes when devices are plugged in or out.
        /// </summary>
        public int Index
        {
            get { return this.index; }
            set
            {
                if (this.index != value)
                {
                    this.index = value;
                    this.OnIndexChanged();
                }
            }
        }

        /// <summary>
        /// When set, a failed exchange is sent once more before the failure is passed on.
        /// </summary>
        public bool RestartEnabled { get; set; }

        protected byte[] WriteAndReadWithRestart(byte[] request)
        {
            this.AquireGuard();
            try
            {
                try
                {
                    return SI_Devices.WriteAndRead(this.index, request);
                }
                catch (USBDeviceReadException) when (this.RestartEnabled)
                {
                    return SI_Devices.WriteAndRead(this.index, request);
                }
            }
            finally
            {
                this.ReleaseGuard();
            }
        }

        protected T WriteAndReadWithRestart<T>(byte[] request, Func<byte[], T> parse)
        {
            return parse(this.WriteAndReadWithRestart(request));
        }

        protected virtual void OnIndexChanged()
        {
        }

        protected virtual void AquireGuard()
        {
        }

        protected virtual void ReleaseGuard()
        {
        }
    }
}
