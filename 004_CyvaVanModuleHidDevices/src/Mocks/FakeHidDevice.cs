using System.Collections.Generic;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.HidDevices.Mocks
{
    /// <summary>
    /// A simulated device of the test mode: it reports its sensors and takes the control requests
    /// addressed to it.
    /// </summary>
    internal abstract class FakeHidDevice
    {
        protected FakeHidDevice(DeviceInstance instance)
        {
            this.Instance = instance;
        }

        public DeviceInstance Instance { get; }

        public abstract IEnumerable<DeviceCommunicationData> GetDeviceData();

        public abstract void ProcessControlData(DeviceCommunicationData data);

        /// <summary>
        /// A device whose fans follow only its own curve keeps them there.
        /// </summary>
        public virtual void SetAllFans100Percents()
        {
        }

        /// <summary>
        /// A device without LEDs has nothing to colour.
        /// </summary>
        public virtual void SetAllLeds(RgbColor color)
        {
        }
    }
}
