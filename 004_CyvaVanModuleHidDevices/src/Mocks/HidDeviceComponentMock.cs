/*
 * Builds the test-mode HID component on one FakeDevicesFamily, held both by the base as its family
 * and in a field, so that simulated devices can be added after construction and are served by the
 * base like real ones. Each Add method passes the new device the count of its own kind already in
 * the list, so the first device of a kind gets 0, the next 1, and so on.
 */
using System.Linq;
using CyvaVan.Module.HidDevices.Coolit;
using CyvaVan.Module.HidDevices.Coolit.Mocks;
using CyvaVan.Module.HidDevices.HXPowerSupplyUnit;
using CyvaVan.Module.HidDevices.Robbins;

namespace CyvaVan.Module.HidDevices.Mocks
{
    /// <summary>
    /// The HID devices of the test mode: simulated power supplies and coolers, served like the
    /// real ones.
    /// </summary>
    public class HidDeviceComponentMock : HidDevicesComponent
    {
        private readonly FakeDevicesFamily fakes;

        public HidDeviceComponentMock()
            : this(new FakeDevicesFamily())
        {
        }

        /// <summary>
        /// The private constructor lets one family object reach both the base constructor and the
        /// field.
        /// </summary>
        private HidDeviceComponentMock(FakeDevicesFamily fakes)
            : base(fakes)
        {
            this.fakes = fakes;
        }

        public void AddFakeHXPowerSupplyUnit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // The count is taken before each Add, so with count 2 and none present the two new
                // supplies get 0 and 1.
                this.fakes.Devices.Add(new HXPowerSupplyUnitMock(this.fakes.Devices.OfType<HXPowerSupplyUnitMock>().Count()));
            }
        }

        public void AddFakeRobbinsDevice()
        {
            this.fakes.Devices.Add(new RobbinsDeviceMock(this.fakes.Devices.OfType<RobbinsDeviceMock>().Count()));
        }

        public void AddFakeCoolitDevices(CoolitModel[] models)
        {
            foreach (var model in models)
            {
                this.fakes.Devices.Add(new CoolitDeviceMock(model, this.fakes.Devices.OfType<CoolitDeviceMock>().Count()));
            }
        }
    }
}
