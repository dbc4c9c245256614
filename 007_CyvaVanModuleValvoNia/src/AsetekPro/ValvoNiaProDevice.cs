/*
 * Exposes a USB liquid-cooler device as sensors and accepts control commands for it, by building
 * command buffers and sending them over the native USB base class. On each polling pass, Accept
 * runs an ordered set of packers that each query the device and emit readings, and afterwards it
 * pushes a group temperature to the device when a group assigns one. ProcessControlData decodes
 * the first token of an incoming command into a command type, slices its payload into fields and
 * calls the matching setter, most of which send a buffer and check that the reply echoes the same
 * command. The LUID read from or written to the device is part of DeviceInstance, which tags every
 * reading, and the guard created in OnIndexChanged serializes access for each device index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using SIUSBXpWrapper;
using SiUSBXpWrapper;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.Common.DeviceIdentity;
using CyvaVan.Common.Shared.Settings.CachedSettings;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.ValvoNia.AsetekPro
{
    [MatchDevice("1b1c", "0c13")]
    [MatchDevice("1b1c", "0c15")]
    [MatchDevice("1b1c", "0c12")]
    [MatchDevice("1b1c", "0c16")]
    public class ValvoNiaProDevice : SI_DeviceNative
    {
        /// <summary>
        /// Full-scale PWM value written to every fan by SetAllFans100Percents.
        /// </summary>
        public const byte MaxFanPwm = 100;

        /// <summary>
        /// Shared, process-wide list of devices; RunFirmwareUpdate removes the device from it when
        /// the device is sent into the bootloader.
        /// </summary>
        public static readonly List<ValvoNiaProDevice> CachedDevices = new List<ValvoNiaProDevice>();

        /// <summary>
        /// Ordered readers that Accept runs in sequence; each returns lazily built readings, so the
        /// device queries happen while Accept enumerates them.
        /// </summary>
        private Func<IReadableSettings, IEnumerable<DeviceCommunicationData>>[] dataEnumerators;

        /// <summary>
        /// Number of fans looked up from the product id, which sets how many fan speed readings
        /// PackFanSpeed yields.
        /// </summary>
        private byte fanCount;

        /// <summary>
        /// Last direct-light state sent to the device; null means nothing has been sent yet, so the
        /// first SetDirectLightEnabled call always writes.
        /// </summary>
        private bool? isDirectEnabled = null;

        /// <summary>
        /// Wall-clock second seen last by HandleDirectLight, used with frames to print how many
        /// direct-light frames arrived in each second; -1 makes the first frame start a new count.
        /// </summary>
        private int second = -1;

        private static ValvoNiaProPathTokenParser tokenParser = ValvoNiaProPathTokenParser.Instance;

        /// <summary>
        /// True while the device has been told to use an external temperature, so the enable
        /// command is sent only on a change and not on every pass.
        /// </summary>
        private bool useExternalTemperature;
        private OnlyDeviceGuardWrapper deviceGuard;
        private int frames = 0;

        /// <summary>
        /// The fan count is fixed at construction from the pid, and the packer order set here is
        /// the order in which readings are sent, after the name reading.
        /// </summary>
        public ValvoNiaProDevice(string name, string vid, string pid, string serial, int index)
            : base(name, vid, pid, serial, index)
        {
            fanCount = Elmetec.GetAsetekProFanCount(pid);
            dataEnumerators = new Func<IReadableSettings, IEnumerable<DeviceCommunicationData>>[] {
                PackFanSpeed,
                PackFirmwareVersion,
                PackLed,
                PackLedColor,
                PackLiquidTemperature,
                PackPumpSpeed
            };
        }

        /// <summary>
        /// Rebuilt on each access from the current Luid and serial as "Luid;Serial", so a device
        /// whose LUID changes is reported under a new identity.
        /// </summary>
        public DeviceInstance DeviceInstance { get { return new DeviceInstance(Pid, Vid, string.Join(";", Luid.ToString(), Serial)); } }

        public ushort Luid { get; private set; }

        public IValvoNiaProCommunicationProvider Communicator { get; set; }

        /// <summary>
        /// Sends the name first, then runs each packer inside its own try, so a failing query drops
        /// only that packer's readings and the rest are still sent. The readings are sent in one
        /// Visit call before any error is raised; errors from SetExternalTemperature are not
        /// collected and propagate directly; the collected packer errors are then thrown together
        /// as one AggregateException.
        /// </summary>
        public Task Accept(ISensorVisitor visitor)
        {
            var exceptions = new List<Exception>();
            var packedData = new List<DeviceCommunicationData>();
            packedData.Add(new DeviceCommunicationData(DeviceInstance, tokenParser.CreateToken(ValvoNiaProSensorType.Name), ByteDataSerializer.ConvertToBytes(Name)));
            foreach (var packer in dataEnumerators)
            {
                try
                {
                    // AddRange enumerates the iterator, and that is the point where the device
                    // query runs, so its exception is caught here and not at some later stage.
                    packedData.AddRange(packer(visitor.Settings));
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                    continue;
                }
            }
            visitor.Visit(packedData.ToArray());

            SetExternalTemperature(visitor.Settings);

            if (exceptions.Count > 0)
            {
                throw new AggregateException(exceptions);
            }
            // The work is synchronous; a completed task is returned only when no packer failed.
            return CompletedTask.Empty;
        }

        /// <summary>
        /// Returns false for command types not handled here. Payload layouts are fixed offsets into
        /// Data and are not length-checked before slicing.
        /// </summary>
        public bool ProcessControlData(DeviceCommunicationData communicationData, Action<string> sendMessageToClient)
        {
            var type = tokenParser.GetEnumValue<ValvoNiaProCommandType>(communicationData.DevicePathToken);
            var bytes = communicationData.Data;
            switch (type)
            {
                case ValvoNiaProCommandType.FanMode:
                    return SetPumpMode((ValvoNiaProPumpMode)bytes[0]);
                case ValvoNiaProCommandType.TemperatureChart:
                    // Layout: byte 0 is the fan index, bytes 1 to 7 are temperatures and bytes 8
                    // to 14 are the matching speeds.
                    return SetFanCurve(bytes[0],
                                       bytes.Skip(1).Take(7).ToArray(),
                                       bytes.Skip(8).Take(7).ToArray());
                case ValvoNiaProCommandType.FanSpeedControlPWM:
                    return SetFanSpeedFixedPWM(bytes[0], bytes[1]);
                case ValvoNiaProCommandType.FanSpeedControlRPM:
                    // Byte 0 is the fan index; bytes 1 and 2 are the RPM, read in the host's byte
                    // order.
                    return SetFanSpeedFixedRPM(bytes[0], BitConverter.ToUInt16(bytes, 1));
                case ValvoNiaProCommandType.FanZeroRPM:
                    return SetFanZeroRpmMode(bytes[0]);
                case ValvoNiaProCommandType.StorageMode:
                    // Succeeds only when the LUID in the device's reply to GetLuid equals the
                    // cached Luid.
                    return GetData(ValvoNiaProCommand.GetLuid).Luid == Luid;
                case ValvoNiaProCommandType.SafetyProfile:
                    // Bytes 0 to 3 are the four thresholds, bytes 4 to 10 are temperatures and
                    // bytes 11 to 17 are speeds.
                    return SetFanSafetyProfile(bytes[0], bytes[1], bytes[2], bytes[3], bytes.Skip(4).Take(7).ToArray(), bytes.Skip(11).Take(7).ToArray());
                case ValvoNiaProCommandType.LedColorShift:
                    {
                        // Byte 0 gives the colour count and each colour takes three bytes; for a
                        // count of 2 the colours come from bytes 1 to 3 and 4 to 6.
                        var data = new RgbColor[bytes[0]];
                        for (int i = 0, d = 1; i < data.Length; i++, d += 3)
                        {
                            data[i] = new RgbColor(bytes[d], bytes[d + 1], bytes[d + 2]);
                        }
                        return SetLedColorShift(data);
                    }
                case ValvoNiaProCommandType.LedTemperature:
                    {
                        // Three floats at offsets 0, 4 and 8, then three RGB triples at 12, 15 and
                        // 18, so the payload spans 21 bytes.
                        var temp = new float[3];
                        var intensity = new RgbColor[3];
                        for (int index = 0, indexer = 0, bindexer = 12; index < 3; index++, bindexer += 3, indexer += 4)
                        {
                            temp[index] = BitConverter.ToSingle(bytes, indexer);
                            intensity[index] = new RgbColor(bytes[bindexer], bytes[bindexer + 1], bytes[bindexer + 2]);
                        }
                        return SetLedTempMode(temp, intensity);
                    }
                case ValvoNiaProCommandType.LedBreathing:
                    return SetLedBreathing(bytes[0]);
                case ValvoNiaProCommandType.SetLedBreathing:
                    // Direct light is switched off before a lighting effect is toggled; because of
                    // the && operator, the effect command is not sent if that step fails.
                    return SetDirectLightEnabled(false) && SetEnabled(ValvoNiaProCommand.SetLedBreathing, BitConverter.ToBoolean(bytes, 0));
                case ValvoNiaProCommandType.SetLedColorShift:
                    return SetDirectLightEnabled(false) && SetEnabled(ValvoNiaProCommand.SetLedColorShift, BitConverter.ToBoolean(bytes, 0));
                case ValvoNiaProCommandType.SetLedStrobe:
                    return SetDirectLightEnabled(false) && SetEnabled(ValvoNiaProCommand.SetLedStrobe, BitConverter.ToBoolean(bytes, 0));
                case ValvoNiaProCommandType.SetLedTestMode:
                    // The test-mode command type is mapped to the SetLedTempMode device command.
                    return SetDirectLightEnabled(false) && SetEnabled(ValvoNiaProCommand.SetLedTempMode, BitConverter.ToBoolean(bytes, 0));
                case ValvoNiaProCommandType.StartFirmwareUpdate:
                    return RunFirmwareUpdate();
                case ValvoNiaProCommandType.Store:
                    {
                        // Success is judged by the LUID echoed in the GetStoreState reply matching
                        // the cached one; the client receives the matching message key either way.
                        var result = GetData(ValvoNiaProCommand.GetStoreState).Luid == Luid;
                        sendMessageToClient(result ? "SuccessAsetekStore" : "FailAsetekStore");
                        return result;
                    }
                case ValvoNiaProCommandType.DirectLightControl:
                    return HandleDirectLight(bytes);
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Loading a colour-shift pair of two identical colours and enabling colour shift leaves
        /// the LEDs on a single steady colour; the result of each write is ignored.
        /// </summary>
        public void SetAllLeds(RgbColor color)
        {
            SetEnabled(ValvoNiaProCommand.SetLedEnabled, true);
            SetLedColorShift(new[] { color, color });
            SetEnabled(ValvoNiaProCommand.SetLedColorShift, true);
        }

        /// <summary>
        /// Sets every fan to MaxFanPwm and then puts the pump in fixed-speed mode; the write
        /// results are not checked.
        /// </summary>
        public void SetAllFans100Percents()
        {
            for (byte index = 0; index < fanCount; index++)
            {
                SetFanSpeedFixedPWM(index, MaxFanPwm);
            }

            SetPumpMode(ValvoNiaProPumpMode.FixedSpeed);
        }

        /// <summary>
        /// Attempts are repeated while retry is left, until a reply echoes GetLuid. A read
        /// exception ends the attempts at once with Luid 0; any other exception resets Luid to 0
        /// and tries again. With retry = 10, a match on the first attempt leaves retry at 9 and
        /// returns true; if every attempt fails, the loop leaves retry at -1 and returns false.
        /// </summary>
        public bool ReadLUID(int retry = 10)
        {
            while (retry-- > 0)
            {
                try
                {
                    var command = new byte[] { (byte)ValvoNiaProCommand.GetLuid };
                    var inputBuffer = WriteAndReadWithRestart(command, d => new ValvoNiaProInputBuffer(d));
                    if (inputBuffer.Command == ValvoNiaProCommand.GetLuid)
                    {
                        Luid = inputBuffer.Luid;
                        break;
                    }
                }
                catch (USBDeviceReadException)
                {
                    Luid = 0;
                    return false;
                }
                catch (Exception)
                {
                    Luid = 0;
                }
            }
            return retry > 0;
        }

        public bool IsLuidValid()
        {
            // Zero and 0xffff both count as unassigned LUIDs.
            return Luid != 0 && Luid != 0xffff;
        }

        /// <summary>
        /// The LUID is stored only when the reply echoes SetLuid and carries the same value that
        /// was sent; any exception resets Luid to 0 and the write is tried again, with up to 30
        /// attempts by default.
        /// </summary>
        public bool WriteLUID(ushort luid, int retry = 30)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetLuid);
            buffer.Add(luid);
            while (retry-- > 0)
            {
                try
                {
                    var inputBuffer = WriteAndReadWithRestart(buffer.Data, d => new ValvoNiaProInputBuffer(d));
                    if (inputBuffer.Command == ValvoNiaProCommand.SetLuid && inputBuffer.Luid == luid)
                    {
                        Luid = luid;
                        break;
                    }
                }
                catch (Exception)
                {
                    Luid = 0;
                }
            }
            return retry > 0;
        }

        /// <summary>
        /// The old guard is waited on before it is disposed so that an operation still holding it
        /// can finish; the new guard's name includes vid, pid and index, so each device index gets
        /// its own guard.
        /// </summary>
        protected override void OnIndexChanged()
        {
            base.OnIndexChanged();
            if (deviceGuard != null)
            {
                deviceGuard.Wait();
                deviceGuard.Dispose();
            }
            deviceGuard = new OnlyDeviceGuardWrapper($"vid{this.Vid}pid{this.Pid}index{this.Index}");
        }

        /// <summary>
        /// Relies on OnIndexChanged having created deviceGuard first.
        /// </summary>
        protected override void AquireGuard()
        {
            deviceGuard.Wait();
        }

        protected override void ReleaseGuard()
        {
            deviceGuard.Release();
        }

        private IEnumerable<DeviceCommunicationData> PackPumpSpeed(IReadableSettings settings)
        {
            yield return new DeviceCommunicationData(DeviceInstance,
                                                     tokenParser.CreateToken(ValvoNiaProSensorType.PumpSpeed),
                                                     BitConverter.GetBytes(GetPumpSpeed()));
        }

        /// <summary>
        /// Yields one speed reading for each fan index from 0 to fanCount - 1, each tagged with its
        /// fan number.
        /// </summary>
        private IEnumerable<DeviceCommunicationData> PackFanSpeed(IReadableSettings settings)
        {
            for (byte fanIndex = 0; fanIndex < fanCount; fanIndex++)
            {
                yield return new DeviceCommunicationData(DeviceInstance,
                                                     tokenParser.CreateToken(ValvoNiaProSensorType.FanSpeed, (ValvoNiaProFanNumber)fanIndex),
                                                     BitConverter.GetBytes(GetFanSpeed(fanIndex)));
            }
        }

        private IEnumerable<DeviceCommunicationData> PackLed(IReadableSettings settings)
        {
            yield return new DeviceCommunicationData(DeviceInstance,
                                                        tokenParser.CreateToken(ValvoNiaProSensorType.Led),
                                                        BitConverter.GetBytes(GetLedEnabled()));
        }

        private IEnumerable<DeviceCommunicationData> PackLedColor(IReadableSettings settings)
        {
            // The value reported here is the colour computed for the current temperature from the
            // settings, not a colour read back from the device.
            yield return new DeviceCommunicationData(DeviceInstance,
                                            tokenParser.CreateToken(ValvoNiaProSensorType.LedColor),
                                            GetColorByExternalTemperature(settings).ToByteArray());
        }

        private IEnumerable<DeviceCommunicationData> PackLiquidTemperature(IReadableSettings settings)
        {
            yield return new DeviceCommunicationData(DeviceInstance,
                                            tokenParser.CreateToken(ValvoNiaProSensorType.Temperature),
                                            BitConverter.GetBytes(GetLiquidTemperature()));
        }

        private IEnumerable<DeviceCommunicationData> PackFirmwareVersion(IReadableSettings settings)
        {
            yield return new DeviceCommunicationData(DeviceInstance,
                                    tokenParser.CreateToken(ValvoNiaProSensorType.FirmwareVersion),
                                    GetFirmwareVersion());
        }

        /// <summary>
        /// Sends raw bytes and wraps the reply without checking which command it echoes.
        /// </summary>
        private ValvoNiaProInputBuffer GetData(byte[] data)
        {
            return new ValvoNiaProInputBuffer(WriteAndReadWithRestart(data));
        }

        /// <summary>
        /// A reply that echoes a different command throws, so callers can trust the offsets they
        /// read from the reply.
        /// </summary>
        private ValvoNiaProInputBuffer GetData(ValvoNiaProCommand command)
        {
            var inputBuffer = GetData(new byte[] { (byte)command });
            if (command != inputBuffer.Command)
            {
                throw new Exception(string.Format("Device returned wrong command (0x{0:X2}) {1}.", (byte)inputBuffer.Command, inputBuffer.Command));
            }
            return inputBuffer;
        }

        private ValvoNiaProInputBuffer GetData(ValvoNiaProOutputBuffer buffer)
        {
            var inputBuffer = GetData(buffer.Data);
            if (buffer.Command != inputBuffer.Command)
            {
                throw new Exception(string.Format("Device returned wrong command (0x{0:X2}) {1}.", (byte)inputBuffer.Command, inputBuffer.Command));
            }
            return inputBuffer;
        }

        /// <summary>
        /// Unlike GetData, a mismatched echo gives false here and does not throw.
        /// </summary>
        private bool Write(ValvoNiaProOutputBuffer buffer)
        {
            return WriteAndReadWithRestart(buffer.Data, data => new ValvoNiaProInputBuffer(data)).Command == buffer.Command;
        }

        #region Set

        private bool SetEnabled(ValvoNiaProCommand command, bool enabled)
        {
            var buffer = new ValvoNiaProOutputBuffer(command);
            buffer.Add(enabled);
            return Write(buffer);
        }

        private bool SetPumpMode(ValvoNiaProPumpMode mode)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetPumpMode);
            buffer.Add(mode);
            return Write(buffer);
        }

        //  Pump Speed
        private ushort GetPumpSpeed()
        {
            // The pump speed is the 16-bit value at offset 3 of the reply.
            return GetData(ValvoNiaProCommand.GetPumpSpeed).GetUInt16(3);
        }

        private bool SetFanCurve(byte fanIndex, byte[] temperature, byte[] speed)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetFanCurve);
            buffer.Add(fanIndex);
            buffer.Add(temperature);
            buffer.Add(speed);
            return Write(buffer);
        }

        /// <summary>
        /// The payload is the four thresholds, then speed[0], then pairs of temperature and speed.
        /// It is sent only when it differs from the profile read back from the device (reply bytes
        /// from offset 3 compared with the buffer from offset 1), with a CRC16 over the buffer from
        /// offset 1 appended; when nothing differs, the method returns false and nothing is
        /// written.
        /// </summary>
        private bool SetFanSafetyProfile(byte tMax, byte tRampStart, byte tActivate, byte tDeactivate, byte[] temperature, byte[] speed)
        {
            var result = false;
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetFanSafetyProfile);
            buffer.Add(tMax);
            buffer.Add(tRampStart);
            buffer.Add(tActivate);
            buffer.Add(tDeactivate);
            buffer.Add(speed[0]);
            for (int i = 0; i < temperature.Length; i++)
            {
                buffer.Add(temperature[i]);
                buffer.Add(speed[i]);
            }

            if (!Enumerable.SequenceEqual(GetData(ValvoNiaProCommand.GetFanSafetyProfile).Data.Skip(3), buffer.Data.Skip(1)))
            {
                // The CRC is added after the comparison so that the comparison covers the payload
                // alone.
                buffer.Add(CRC.CRC16(buffer.Data, 1));
                result = Write(buffer);
            }

            return result;
        }

        private ushort GetFanSpeed(byte fanIndex)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.GetFanSpeed);
            buffer.Add(fanIndex);
            // The fan speed is at offset 4 of the reply, one byte further than the pump speed,
            // which follows the fan index byte in the request.
            return GetData(buffer).GetUInt16(4);
        }

        private bool SetFanSpeedFixedPWM(byte fanIndex, byte pwm)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetFanSpeedPWM);
            buffer.Add(fanIndex);
            buffer.Add(pwm);
            return Write(buffer);
        }

        private bool SetFanSpeedFixedRPM(byte fanIndex, ushort rpm)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetFanSpeedRPM);
            buffer.Add(fanIndex);
            buffer.Add(rpm);
            return Write(buffer);
        }

        private bool SetFanZeroRpmMode(byte fanIndex)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetFanZeroRPMMode);
            buffer.Add(fanIndex);
            return Write(buffer);
        }

        private bool SetLedBreathing(byte period)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetLedBreathingSettings);
            buffer.Add(period);
            return Write(buffer);
        }

        /// <summary>
        /// A count byte is followed by each colour's bytes in order.
        /// </summary>
        private bool SetLedColorShift(RgbColor[] settings)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetLedColorShiftSettings);
            buffer.Add((byte)settings.Length);
            Array.ForEach(settings, item => buffer.Add(item.ToByteArray()));
            return Write(buffer);
        }

        /// <summary>
        /// Sends only when temperatures and colours have equal lengths; the floats all come first,
        /// then the colours.
        /// </summary>
        private bool SetLedTempMode(float[] temp, RgbColor[] intensity)
        {
            var result = temp.Length == intensity.Length;
            if (result)
            {
                var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetLedTempModeSettings);
                Array.ForEach(temp, item => buffer.Add(item));
                Array.ForEach(intensity, item => buffer.Add(item.ToByteArray()));
                result = Write(buffer);
            }
            return result;
        }

        /// <summary>
        /// Writes only when the requested state differs from the cached one, and otherwise reports
        /// success without any device traffic. The cache is updated before the write is sent.
        /// </summary>
        private bool SetDirectLightEnabled(bool value)
        {
            if (isDirectEnabled == null || isDirectEnabled.Value != value)
            {
                isDirectEnabled = value;
                var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetLedCUEMode);
                buffer.Add(value);
                return Write(buffer);
            }
            else
            {
                return true;
            }
        }

        private bool SetDirectLight(byte red, byte green, byte blue)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetLedCUEModeData);
            buffer.Add(red);
            buffer.Add(green);
            buffer.Add(blue);
            return Write(buffer);
        }

        #endregion Set

        #region Get

        private bool GetLedEnabled()
        {
            // The enabled flag is the boolean at offset 3 of the reply.
            return GetData(ValvoNiaProCommand.GetLedEnabled).GetBoolean(3);
        }

        /// <summary>
        /// Applies when this device's "Fan" sensor belongs to a group whose temperature source is
        /// another device. External temperature is then enabled once, and the group temperature is
        /// pushed on every pass; if either step fails, the flag is cleared, so the next pass sends
        /// the enable again. With no such group, a previously enabled external temperature is
        /// switched off once.
        /// </summary>
        private void SetExternalTemperature(IReadableSettings settings)
        {
            var service = GroupsServiceProvider.Instance.GroupsService;
            var pumpSensor = new SensorInstance { ParentDevice = DeviceInstance, OriginalName = "Fan" };
            var groupSetting = service.GetGroupSetting(pumpSensor);
            if (groupSetting != null && groupSetting.Temp.ParentDevice != DeviceInstance && groupSetting.Instance == pumpSensor)
            {
                var temp = service.GetGroupTemperature(groupSetting.Temp);
                if (!useExternalTemperature)
                {
                    useExternalTemperature = SetEnabled(ValvoNiaProCommand.UseExternalTemperature, true);
                }

                if (useExternalTemperature)
                {
                    useExternalTemperature = SetExternalTemperature(temp);
                }
            }
            else if (useExternalTemperature)
            {
                useExternalTemperature = false;
                SetEnabled(ValvoNiaProCommand.UseExternalTemperature, false);
            }
        }

        /// <summary>
        /// Success is taken from the boolean at offset 3 of the reply, after the echoed command has
        /// been checked.
        /// </summary>
        public bool SetExternalTemperature(double temperature)
        {
            var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.SetExternalTemperature);
            buffer.Add(temperature);
            return GetData(buffer).GetBoolean(3);
        }

        private float GetLiquidTemperature()
        {
            // The liquid temperature is a float at offset 3 of the reply.
            return GetData(ValvoNiaProCommand.GetTemperature).GetSingle(3);
        }

        private byte[] GetFirmwareVersion()
        {
            // The version is the four reply bytes from offset 3; RestartEnabled is then switched
            // on once a version has been read.
            var result = GetData(ValvoNiaProCommand.GetFirmwareVersion).Data.Skip(3).Take(4).ToArray();
            if (!RestartEnabled)
            {
                RestartEnabled = true;
            }

            return result;
        }

        #endregion Get

        #region Firmware Update

        /// <summary>
        /// The device leaves CachedDevices whatever the outcome, and the result is reported to the
        /// client about one second later, on a continuation.
        /// </summary>
        private bool RunFirmwareUpdate()
        {
            var result = EnterBootloaderMode();
            CachedDevices.Remove(this);
            Task.Delay(1000).ContinueWith((t) => SendFirmwareUpdateData(result));
            return result;
        }

        private void SendFirmwareUpdateData(bool value)
        {
            if (Communicator != null)
            {
                // With no Communicator assigned, the result is not reported.
                Communicator.SendVisitData(new[]
                {
                    new DeviceCommunicationData(
                        DeviceInstance,
                        tokenParser.CreateToken(ValvoNiaProSensorType.StartFirmwareUpdate),
                        BitConverter.GetBytes(value))
                });
            }
        }

        /// <summary>
        /// A matching LUID in the reply counts as success, and so does a USB read exception after
        /// the request; any other exception leaves the result false. RestartEnabled is set to the
        /// opposite of the result, so it is off after a successful entry.
        /// </summary>
        private bool EnterBootloaderMode()
        {
            var result = false;
            try
            {
                var buffer = new ValvoNiaProOutputBuffer(ValvoNiaProCommand.EnterBootloaderMode);
                buffer.Add((ushort)0xa5);
                buffer.Add((ushort)0x3c);
                result = GetData(buffer).Luid == Luid;
            }
            catch (USBDeviceReadException)
            {
                result = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                RestartEnabled = !result;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Returns RgbColor.Empty unless this device's "Fan" sensor belongs to a group and colour
        /// settings exist for its "LED" sensor. The temperature comes from the group when its
        /// source is another device, and from this device's liquid sensor otherwise; it is then
        /// interpolated between the configured temperature and colour points.
        /// </summary>
        private RgbColor GetColorByExternalTemperature(IReadableSettings settings)
        {
            var result = RgbColor.Empty;
            var service = GroupsServiceProvider.Instance.GroupsService;
            var pumpSensor = new SensorInstance { ParentDevice = DeviceInstance, OriginalName = "Fan" };
            var groupSetting = service.GetGroupSetting(pumpSensor);
            if (groupSetting != null && groupSetting.Instance == pumpSensor)
            {
                var currentTemperature = 0d;
                if (groupSetting.Temp.ParentDevice != DeviceInstance)
                {
                    currentTemperature = service.GetGroupTemperature(groupSetting.Temp);
                }
                else
                {
                    currentTemperature = GetLiquidTemperature();
                }
                pumpSensor = new SensorInstance { ParentDevice = DeviceInstance, OriginalName = "LED" };
                var colorSetting = settings.GetAsetekProLedColorSensorSettings(pumpSensor);
                if (colorSetting != null)
                {
                    result = LedColorInterpolator.Interpolate(colorSetting.TempModeTemperatures.Select(t => (double)t).ToArray(), colorSetting.TempModeColors.ToArray(), currentTemperature);
                }
            }

            return result;
        }

        /// <summary>
        /// Bytes 0 to 7 hold a tick count, and bytes 8 to 10 hold red, green and blue. A frame
        /// whose tick count is not later than now is dropped and returns true. A later one is
        /// counted for the per-second log, switches direct mode on if needed and is then written.
        /// </summary>
        private bool HandleDirectLight(byte[] bytes)
        {
            int index = 0;
            var date = BitConverter.ToInt64(bytes, 0);
            index += 8;
            int nextSecond;
            if (date > DateTime.Now.Ticks)
            {
                nextSecond = DateTime.Now.Second;
                if (second != nextSecond)
                {
                    second = nextSecond;
                    Console.WriteLine("===>> " + GetType().Name + ": " + frames);
                    frames = 0;
                }
                frames++;
                if (SetDirectLightEnabled(true))
                {
                    return SetDirectLight(bytes[index++], bytes[index++], bytes[index++]);
                }
                else
                {
                    return false;
                }
            }

            return true;
        }
    }
}
