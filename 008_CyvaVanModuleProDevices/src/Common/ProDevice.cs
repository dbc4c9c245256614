using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.ProDevices;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.ProDevices.Common
{
    /// <summary>
    /// A device of the pro protocol with LED strips. It keeps the LED groups it was last given,
    /// so their colours can be reported and replaced.
    /// </summary>
    internal abstract class ProDevice : IProDevice
    {
        private static readonly ProDevicePathTokenParser parser = ProDevicePathTokenParser.Instance;
        private static readonly long firmwareUpdateCode = parser.CreateToken(ProDeviceControllerType.StartFirmwareUpdate).PathCode;

        private readonly IProDevicesProviderBase provider;
        private readonly ProDeviceDataProcessor dataProcessor;
        private readonly IProDeviceCommunicationProvider communicator;
        private readonly Dictionary<ProDeviceLedStripIndexType, List<ProDeviceGroupLedCommand>> ledGroups = new Dictionary<ProDeviceLedStripIndexType, List<ProDeviceGroupLedCommand>>();
        private readonly Dictionary<Tuple<ProDeviceLedStripIndexType, byte>, double> pendingTemperatures = new Dictionary<Tuple<ProDeviceLedStripIndexType, byte>, double>();

        protected DeviceCommunicationDataFactory ledDataFactory;
        protected ProDeviceProtocol protocol;

        /// <summary>
        /// A device that has no id yet gets a random one, written back so its serial stays the
        /// same on later connects.
        /// </summary>
        protected ProDevice(IProDevicesProviderBase provider, ProDeviceDataProcessor dataProcessor, IProDeviceCommunicationProvider communicator)
        {
            this.provider = provider;
            this.dataProcessor = dataProcessor;
            this.communicator = communicator;

            uint deviceId = dataProcessor.ReadDeviceId();
            if (deviceId == 0u)
            {
                deviceId = (uint)new Random().Next(1, int.MaxValue);
                dataProcessor.WriteDeviceId(deviceId);
            }

            this.Serial = deviceId.ToString("X");
            this.FirmwareVersion = dataProcessor.ReadFirmwareVersion();
            this.BootloaderVersion = dataProcessor.ReadBootloaderVersion();
        }

        public string Serial { get; private set; }

        public string FirmwareVersion { get; private set; }

        public string BootloaderVersion { get; private set; }

        protected DeviceInstance LedInstanceKey { get; set; }

        public Task Accept(ISensorVisitor visitor, IGroupsService groupsService)
        {
            visitor.Visit(this.GetDeviceData(groupsService).ToArray());
            return CompletedTask.Empty;
        }

        /// <summary>
        /// A request that carries only StartFirmwareUpdate switches the device to its bootloader.
        /// Led carries, for strip 0 and then strip 1, the strip mode, brightness and group count,
        /// then one marshalled LedStripGroup per group, and replaces all groups; DirectLight
        /// carries red, green and blue for each LED, from the first, of the strip in its path.
        /// </summary>
        public void ProcessControlData(DeviceCommunicationData data)
        {
            if (data.DevicePathToken.PathCode == firmwareUpdateCode)
            {
                this.EnterBootloader();
                return;
            }

            switch (parser.GetEnumValue<ProDeviceControllerType>(data.DevicePathToken))
            {
                case ProDeviceControllerType.Led:
                    this.SetGroups(data.Data);
                    break;
                case ProDeviceControllerType.DirectLight:
                    this.WriteDirectColors(parser.GetEnumValue<ProDeviceLedStripIndexType>(data.DevicePathToken), data.Data);
                    break;
            }
        }

        /// <summary>
        /// The temperature (a double) for the LED group in the path is written on the next
        /// UpdateExternalTemperature.
        /// </summary>
        public void ProcessExternalTemperatureData(DeviceCommunicationData data)
        {
            var key = Tuple.Create(
                parser.GetEnumValue<ProDeviceLedStripIndexType>(data.DevicePathToken),
                (byte)parser.GetEnumValue<ProDeviceLedGroupIndexType>(data.DevicePathToken));
            lock (this.pendingTemperatures)
            {
                this.pendingTemperatures[key] = data.Data.ConvertDoubleFromBytes();
            }
        }

        public void UpdateExternalTemperature()
        {
            List<KeyValuePair<Tuple<ProDeviceLedStripIndexType, byte>, double>> pending;
            lock (this.pendingTemperatures)
            {
                pending = this.pendingTemperatures.ToList();
                this.pendingTemperatures.Clear();
            }

            foreach (var item in pending)
            {
                this.dataProcessor.WriteLedExternalTemperature(item.Key.Item1, item.Key.Item2, item.Value);
            }
        }

        /// <summary>
        /// Every LED group takes the colour in all its colours; a group that follows a temperature
        /// keeps doing so, any other shows the colour steadily.
        /// </summary>
        public void SetAllLeds(IReadableSettings settings, RgbColor color)
        {
            lock (this.ledGroups)
            {
                foreach (var group in this.ledGroups.Values.SelectMany(g => g))
                {
                    var stripGroup = group.Group;
                    stripGroup.Mode = stripGroup.Mode == LedStripGroupMode.TwinkleTemperature ? stripGroup.Mode : LedStripGroupMode.Color;
                    stripGroup.ColorFirst = stripGroup.ColorSecond = stripGroup.ColorThird = color;
                    group.Group = stripGroup;
                }
            }

            this.WriteGroups();
        }

        public void Close()
        {
            this.dataProcessor.Close();
        }

        public void Dispose()
        {
            this.dataProcessor.Dispose();
        }

        /// <summary>
        /// The low byte of the HID release number is the protocol revision, 0 for P00; a device
        /// of another type than the one given is Unknown.
        /// </summary>
        protected void ReadProtocol(DeviceDistinguishInfo deviceTypeInfo)
        {
            var hidDevice = this.dataProcessor.HidDevice;
            bool isType = hidDevice.VendorID == int.Parse(deviceTypeInfo.Vid, NumberStyles.AllowHexSpecifier)
                && hidDevice.ProductID == int.Parse(deviceTypeInfo.Pid, NumberStyles.AllowHexSpecifier);
            int revision = hidDevice.ReleaseNumberBcd & 0xFF;
            this.protocol = isType && revision <= 4 ? (ProDeviceProtocol)(revision + 1) : ProDeviceProtocol.Unknown;
        }

        protected IEnumerable<ProDeviceColorContainer> GetColorContainerData(IGroupsService groupsService, ProDeviceLedStripIndexType stripIndex)
        {
            lock (this.ledGroups)
            {
                List<ProDeviceGroupLedCommand> groups;
                return this.ledGroups.TryGetValue(stripIndex, out groups)
                    ? groups.Select((g, i) => new ProDeviceColorContainer(g.Group.ColorFirst, stripIndex, (ProDeviceLedGroupIndexType)i)).ToList()
                    : new List<ProDeviceColorContainer>();
            }
        }

        protected abstract IEnumerable<DeviceCommunicationData> GetDeviceData(IGroupsService groupsService);

        /// <summary>
        /// The path is ignored for a while and the device leaves the cache, since it comes back
        /// as a bootloader.
        /// </summary>
        private void EnterBootloader()
        {
            var devicePath = this.dataProcessor.HidDevice.DevicePath;
            this.provider.IgnoreWithTimeout(devicePath);
            this.dataProcessor.EnterBootloader();
            this.provider.RemoveFromCache(devicePath, this.LedInstanceKey);
        }

        /// <summary>
        /// A strip's groups lie one after another in GroupId order, each as long as one unit
        /// (strip or fan) of the strip mode; a strip with nothing attached gets none.
        /// </summary>
        private void SetGroups(byte[] bytes)
        {
            int size = Marshal.SizeOf(typeof(LedStripGroup));
            int offset = 0;
            lock (this.ledGroups)
            {
                this.ledGroups.Clear();
                foreach (var stripIndex in new[] { ProDeviceLedStripIndexType.Index0, ProDeviceLedStripIndexType.Index1 })
                {
                    var mode = (LedStripMode)bytes[offset];
                    int count = mode == LedStripMode.NotInstalled ? 0 : bytes[offset + 2];
                    byte length = mode.GetLedCount();
                    this.ledGroups[stripIndex] = Enumerable.Range(0, count)
                        .Select(i => bytes.Skip(offset + 3 + (i * size)).Take(size).ToArray().ConvertStructFromBytes<LedStripGroup>())
                        .OrderBy(g => g.GroupId)
                        .Select((g, i) => new ProDeviceGroupLedCommand(g) { Index = (byte)(i * length), Length = length })
                        .ToList();
                    offset += 3 + (bytes[offset + 2] * size);
                }
            }

            this.WriteGroups();
        }

        /// <summary>
        /// Each strip is cleared, given its groups and shown; the clients then get the new
        /// colours.
        /// </summary>
        private void WriteGroups()
        {
            var colorData = new List<DeviceCommunicationData>();
            foreach (var stripIndex in EnumsUtil.GetAllValuesEnum<ProDeviceLedStripIndexType>())
            {
                List<ProDeviceGroupLedCommand> groups;
                lock (this.ledGroups)
                {
                    groups = this.ledGroups.TryGetValue(stripIndex, out groups) ? groups.ToList() : new List<ProDeviceGroupLedCommand>();
                }

                this.dataProcessor.WriteLedGroupsClear(stripIndex);
                groups.ForEach(g => this.dataProcessor.WriteLedGroupSet(stripIndex, g));
                this.dataProcessor.WriteLedTrigger(stripIndex);
                colorData.AddRange(this.GetColorContainerData(null, stripIndex).Select(c => this.ledDataFactory.CreateData(c.RgbColor.ToByteArray(), ProDeviceSensorType.AllLedsCustomSetting, c.LedStripIndex, c.LedGroupIndex)));
            }

            this.communicator.SendLedColor(colorData.ToArray());
        }

        private void WriteDirectColors(ProDeviceLedStripIndexType stripIndex, byte[] bytes)
        {
            var colors = Enumerable.Range(0, bytes.Length / 3).Select(i => new RgbColor(bytes[3 * i], bytes[(3 * i) + 1], bytes[(3 * i) + 2])).ToArray();
            for (int start = 0; start < colors.Length; start += ProDeviceLedCommand.MaxColors)
            {
                this.dataProcessor.WriteLedColors(stripIndex, new ProDeviceLedCommand((byte)start, colors.Skip(start).Take(ProDeviceLedCommand.MaxColors).ToArray()));
            }

            this.dataProcessor.WriteLedTrigger(stripIndex);
        }
    }
}
