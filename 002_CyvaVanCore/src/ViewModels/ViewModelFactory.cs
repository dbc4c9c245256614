/*
 * Picks a device view model from a reading's device information by trying rules in a fixed order
 * and returning the first match. Exact product id strings come first, then six-character ids under
 * the Coolit prefix, then whole type-info matches for the Barbuda and Antigua families. Last, the
 * id is parsed as a number and compared with the Pids enum. Some ids also need the reading's path
 * token, either to choose between two view models or to tell the new one which part it is.
 * Anything no rule matches gives null.
 */
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Antigua;
using CyvaVan.Common.DevicesDefinitions.BarbudaAntigua.Barbuda;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DataSerialization.QuareViaCase;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Antigua;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
using CyvaVan.Core.ViewModels.Coolit;
using CyvaVan.Core.ViewModels.CpuId;
using CyvaVan.Core.ViewModels.CpuId.Tiles;
using CyvaVan.Core.ViewModels.Dram;
using CyvaVan.Core.ViewModels.ProDevices.Crystal;
using CyvaVan.Core.ViewModels.ProDevices.SpecOmega;
using CyvaVan.Core.ViewModels.PSU;
using CyvaVan.Core.ViewModels.QuareViaCase;
using CyvaVan.Core.ViewModels.RobbinsPSU;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Module.HidDevices.Coolit;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// Makes the view model of the device a reading comes from, by the device's kind (its product
    /// id); null for a kind the client does not show.
    /// </summary>
    public class ViewModelFactory
    {
        private const string CoolitPidPrefix = "0c04";

        private readonly IAppCommonServices services;
        private readonly SensorViewModelFactory sensorFactory;

        public ViewModelFactory(IAppCommonServices appCommonServices, SensorViewModelFactory sensorFactory)
        {
            this.services = appCommonServices;
            this.sensorFactory = sensorFactory;
        }

        public DeviceViewModelBase Create(DeviceCommunicationData data)
        {
            DeviceInstance device = data.DeviceInfo;
            string pid = device.DeviceTypeInfo?.Pid ?? string.Empty;
            // The switch compares whole strings and letter case counts, so "1D00" would not match
            // "1d00".
            switch (pid)
            {
                case CpuIdUnitViewModel.Pid:
                    // The same id covers both kinds, and the path token decides: a display adapter
                    // reading gets the tile view model, and any other reading gets a unit keyed by
                    // the serial number.
                    return CpuIdDevicePathTokenParser.Instance.GetEnumValue<CpuIdDeviceType>(data.DevicePathToken) == CpuIdDeviceType.DisplayAdapter
                        ? new DisplayAdaptersTileViewModel(this.services, this.sensorFactory)
                        : (DeviceViewModelBase)new CpuIdUnitViewModel(device.SerialNumber, this.services, this.sensorFactory);
                case DramsViewModel.Pid:
                // Both DRAM ids, the plain one and the timings one, map to the same view model
                // type.
                case DramsViewModel.TimingsPid:
                    return new DramsViewModel(this.services);
                case DramLedViewModel.Pid:
                    return new DramLedsViewModel(this.services, this.sensorFactory);
                case "1d00":
                    return new JotunDeviceViewModel(device, this.services, this.sensorFactory);
                // An id with an led suffix is a case of its own and gives the lighting view model,
                // while the bare id gives the main one.
                case "1d00led":
                    return new JotunLedDeviceViewModel(device, this.services, this.sensorFactory);
                case "1d01":
                    // The 1d01, 1d05, 1d07, 1d09 and 1d0b ids give bootloader view models, which
                    // take no sensor factory.
                    return new JotunBootloaderDeviceViewModel(device, this.services);
                case "1d04":
                    return new SpecOmegaLedDeviceViewModel(device, this.services, this.sensorFactory);
                case "1d05":
                    return new SpecOmegaBootloaderDeviceViewModel(device, this.services);
                case "1d08":
                case "1d0a":
                    return new CrystalDeviceViewModel(device, this.services, this.sensorFactory);
                // The 280X has no separate lighting part: its lighting comes as the case itself.
                case "1d06":
                case "1d08led":
                case "1d0aled":
                    return new CrystalLedDeviceViewModel(device, this.services, this.sensorFactory);
                case "1d07":
                case "1d09":
                case "1d0b":
                    return new CrystalBootloaderDeviceViewModel(device, this.services);
                // These three ids start with the Coolit prefix but are caught here, before the
                // prefix rule below, so they never reach CoolitUtils.
                case "0c0438":
                    return new CoolingNodeViewModel(device, this.services, this.sensorFactory);
                case "0c0439":
                    return new LightingNodeViewModel(device, this.services, this.sensorFactory);
                case "0c043d":
                    return new WhiptailViewModel(device, this.services, this.sensorFactory);
                case "onecase":
                    // The case view model also gets this factory, and the path token tells it
                    // which sensor type the reading is.
                    return new QuareViaViewModel(device, this.services, this, this.sensorFactory, QuareViaCasePathTokenParser.Instance.GetEnumValue<QuareViaCaseSensorType>(data.DevicePathToken));
            }

            // For example, "0c0442" passes this test and its model decides the view model, while
            // "0c04" alone or a seven-character id does not.
            if (pid.Length == 6 && pid.StartsWith(CoolitPidPrefix))
            {
                CoolitModel model = CoolitUtils.GetModelFromPid(pid);
                // Both Growler models, CPU and GPU, share one view model; every other Coolit model
                // gets the cooler view model.
                return model == CoolitModel.GrowlerCPU || model == CoolitModel.GrowlerGPU
                    ? new GrowlerViewModel(device, this.services, this.sensorFactory)
                    : new CoolitCoolerViewModel(device, this.services, this.sensorFactory);
            }

            // Equals compares the whole type info with each family's definition in this order, and
            // the first equal one wins.
            if (device.DeviceTypeInfo.Equals(BarbudaDeviceDefinition.DistinguishInfo))
            {
                return new BarbudaDeviceViewModel(device, this.services, this.sensorFactory);
            }

            if (device.DeviceTypeInfo.Equals(BarbudaDeviceDefinition.LedDistinguishInfo))
            {
                return new BarbudaLedDeviceViewModel(device, this.services, this.sensorFactory);
            }

            if (device.DeviceTypeInfo.Equals(BarbudaDeviceDefinition.BootloaderDistinguishInfo))
            {
                return new BarbudaBootloaderDeviceViewModel(device, this.services);
            }

            if (device.DeviceTypeInfo.Equals(AntiguaDeviceDefinition.DistinguishInfo))
            {
                return new AntiguaLedDeviceViewModel(device, this.services, this.sensorFactory);
            }

            if (device.DeviceTypeInfo.Equals(AntiguaDeviceDefinition.BootloaderDistinguishInfo))
            {
                return new AntiguaBootloaderDeviceViewModel(device, this.services);
            }

            // As the last rule, the id string is turned into a number and matched against the Pids
            // enum.
            switch ((Pids)VidPidConverter.ConvertPidFromStringToInt(pid))
            {
                case Pids.AsetekH80iGT:
                case Pids.AsetekH80iGTv2:
                case Pids.AsetekH100iGTX:
                case Pids.AsetekH100iGTv2:
                case Pids.AsetekH110iGTX:
                case Pids.AsetekH110iGTv2:
                    // The six GT coolers get the view model that builds its own sensors, so no
                    // sensor factory is passed.
                    return new ValvoNiaViewModel(device, this.services);
                case Pids.AsetekProH150iPro:
                case Pids.AsetekProH115iPro:
                case Pids.AsetekProH110iPro:
                case Pids.AsetekProH100iPro:
                case Pids.AsetekProH80iPro:
                    // The five Pro coolers get the factory, which their sensor collection
                    // component uses.
                    return new ValvoNiaProViewModel(device, this.services, this.sensorFactory);
                case Pids.PsuAxiAll:
                case Pids.PsuAx1500i:
                case Pids.PsuAx850i:
                case Pids.PsuAx1000i:
                case Pids.PsuAx1300i:
                case Pids.PsuAx1600i:
                    // All six AX ids share one view model.
                    return new ZalvivoDeviceViewModel(device, this.services);
                case Pids.PsuHx550i:
                case Pids.PsuHx650i:
                case Pids.PsuHx750i:
                case Pids.PsuHx850i:
                case Pids.PsuHx1000i:
                case Pids.PsuHx1200i:
                case Pids.PsuRm550i:
                case Pids.PsuRm650i:
                case Pids.PsuRm750i:
                case Pids.PsuRm850i:
                case Pids.PsuRm1000i:
                    return new PowerSupplyUnitViewModel(device, this.services);
                case Pids.PsuRm:
                    // The plain Rm id gets its own view model, separate from the numbered RM
                    // models above.
                    return new RobbinsPsuViewModel(device, this.services);
                default:
                    // An id that matches no rule ends here, including one whose number matches no
                    // known Pids value.
                    return null;
            }
        }
    }
}
