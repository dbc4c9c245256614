/*
 * Drives one RGB PRO DRAM LED module over SMBus, using single-byte command/data writes and reads
 * from the base class and wrapping each of them in fixed-count retry loops. Every public or
 * internal entry point holds guardWrapper for its whole command sequence, so sequences for the
 * same slot never interleave. Brightness, geometry and effect settings are applied by asking the
 * device for a checksum of the stored configuration block and rewriting the block only when it
 * differs from the local checksum. Larger payloads move through a binary channel: BinaryStart,
 * then one byte per command, then a checksum compare. A firmware update switches the device mode,
 * checks that it answers as the bootloader, stores the image block by block, verifies a CRC32,
 * switches back and clears the cached deviceInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.Dram;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.Dram;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Module.Common;
using CyvaVan.Module.Dram.RgbPro;

namespace CyvaVan.Module.Dram
{
	/// <summary>
	/// Physical RGB PRO DRAM LED device.
	/// </summary>
	internal class DramRgbProLedDevice : DramLedDeviceBase
	{
	    #region Constants
	    /// <summary>
	    /// Product ID that DramFwUpdate requires from GetDeviceInfo before it writes any block; any
	    /// other value counts as a failed mode-switch attempt.
	    /// </summary>
	    private const ushort BootloaderPid = 0x100;

        /// <summary>
        /// Maximum count of write command tries.
        /// </summary>
        private const int writeRetries = 15;

        /// <summary>
        /// Write command retry delay time.
        /// </summary>
        private const int writeDelay = 10;

        /// <summary>
        /// Maximum count of read command tries.
        /// </summary>
        private const int readRetries = 15;

        /// <summary>
        /// Read command retry delay time.
        /// </summary>
        private const int readDelay = 10;

        /// <summary>
        /// Time delay after block error.
        /// </summary>
        private const int delayAfterBlockError = 100;

        /// <summary>
        /// Maximum count od block data write tries.
        /// </summary>
        private const int blockRetries = 3;

        /// <summary>
        /// Time delay after write application command.
        /// </summary>
        private const int delayAfterWriteApplication = 150;

        /// <summary>
        /// Time delay after get app checksum command.
        /// </summary>
        private const int delayAfterGetAppChecksum = 100;

        #endregion Constants

        /// <summary>
        /// Device CPU chipset
        /// </summary>
        private readonly MotherboardChipset chipset;

        /// <summary>
        /// Device commands guard
        /// </summary>
        private readonly OnlyDeviceGuardWrapper guardWrapper;

        /// <summary>
        /// Device additional informations.
        /// </summary>
        private DramRgbProDeviceInfo deviceInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="DramRgbProLedDevice"/> class.
		/// </summary>
		/// <param name="spdIndex">SPD index of the device.</param>
		/// <param name="address">Address of the device.</param>
		/// <param name="orderIndex">Order index of the device.</param>
		/// <param name="addressOrder">Address order of the device.</param>
		internal DramRgbProLedDevice(int spdIndex, DramAddress address, byte orderIndex, byte addressOrder)
			: base(spdIndex, address, orderIndex, addressOrder)
		{
		    // Read once per device; DramFwUpdate turns it into the SMBus speed divider that it
		    // sends after each mode switch.
		    chipset = MotherboardChipsetHelper.GetChipset(CPUIDSDK.Sdk);
            // The guard name holds the controller index and slot address as two hex digits each,
            // e.g. controller 0 and slot 0x58 give "DRAM 00 58".
            guardWrapper = new OnlyDeviceGuardWrapper($"DRAM {address.ControllerIndex:X2} {address.SlotAddress:X2}");
		}

		/// <summary>
		/// Gets the LED type of the device.
		/// </summary>
		/// <value>
		/// The LED type of the device.
		/// </value>
		public override DramLedType LedType => DramLedType.DramRgbProLed;

		/// <summary>
		/// Processes the effect.
		/// </summary>
		/// <param name="geometry">The geometry.</param>
		/// <param name="settings">The settings.</param>
		/// <returns></returns>
		public async Task ProcessEffect(DramRgbProLedGeometry geometry, DramRgbProSetLedSettings settings)
		{
			// Brightness, geometry and effect are applied in that order under a single guard hold,
			// and each step writes only when the device checksum differs.
			try
			{
				await guardWrapper.WaitAsync();
				await SetBrightness(settings.Brightness);
				// The second argument is the negation of IsDown for this module's order index, and
				// the slot geometry is chosen by addressOrder.
				var data = geometry.GetSlotGeometry(addressOrder, !settings.IsDown(orderIndex));
				await SetGeometry(data);
				if (settings.IsAll)
				{
					await LedSettings(settings.AllSettings);
				}
				else
				{
					// When no slot entry matches orderIndex, FirstOrDefault yields null and
					// LedSettings leaves the effect unchanged.
					await LedSettings(settings.SlotSettings.FirstOrDefault(ss => ss.SlotIndex == orderIndex));
				}
			}
			finally
			{
				guardWrapper.Release();
			}
		}

		/// <summary>
		/// Starts the sync.
		/// </summary>
		/// <param name="getElapsed">The get elapsed time function.</param>
		/// <returns></returns>
		public async Task StartSync(Func<long> getElapsed)
		{
			try
			{
				// StartSync and Sync differ only in the command byte that TimeSync merges with the
				// timer value.
				guardWrapper.Wait();
				await TimeSync(DramRgbProCommand.SetEffectCurrentTime, getElapsed);
			}
			finally
			{
				guardWrapper.Release();
			}
		}

		/// <summary>
		/// Syncs the specified get elapsed.
		/// </summary>
		/// <param name="getElapsed">The get elapsed.</param>
		/// <returns></returns>
		public async Task Sync(Func<long> getElapsed)
		{
			try
			{
				guardWrapper.Wait();
				await TimeSync(DramRgbProCommand.TimeSync, getElapsed);
			}
			finally
			{
				guardWrapper.Release();
			}
		}

		/// <summary>
		/// Updates the firmware.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		/// <param name="onProgress">The on progress.</param>
		/// <param name="onError">The on error.</param>
		public async Task UpdateFirmware(string filePath,
			Action<DeviceCommunicationData> onProgress, Action<DeviceCommunicationData> onError)
		{
			// The percentage goes out as a single-byte payload; DramFwUpdate reports values from 0
			// to 100, so the cast keeps them intact.
			Action<int> doOnProgress = p =>
			{
				onProgress(new DeviceCommunicationData(DeviceInstance, DramPathTokenParser.Instance.CreateToken(DramSensorType.FwUpdateProgress, LedType),
					new[] { (byte)p }));
			};
			// A failure carries an empty payload, and only its token tells the listener that the
			// update failed.
			Action doOnError = () =>
			{
				onError(new DeviceCommunicationData(DeviceInstance, DramPathTokenParser.Instance.CreateToken(DramSensorType.FwUpdateFailed, LedType), new byte[0]));
			};

			try
			{
				// The guard stays held for the whole update, so no effect or sync command can
				// reach the module while it is in the other mode.
				guardWrapper.Wait();
				await DoUpdate(filePath, doOnProgress, doOnError);
			}
			finally 
			{
				guardWrapper.Release();
			}
		}

		/// <summary>
		/// Processes the color.
		/// </summary>
		/// <param name="color">The color.</param>
		/// <returns></returns>
		internal async Task ProcessColor(RgbColor color)
		{
			try
			{
				guardWrapper.Wait();
				// AnimationNone on an AdvancedSelector is the case in which SetSelector also fills
				// the static effect block with this color.
				var selector = new AdvancedSelector
				{
					EffectType = DramRgbProEffectType.AnimationNone,
					IsEffecActiveWithMode = true,
					Color = color
				};
				await SetSelector(selector);
			}
			finally
			{
				guardWrapper.Release();
			}
		}

		/// <summary>
		/// Collects the device sensors data.
		/// </summary>
		/// <returns></returns>
		protected override async Task<List<DeviceCommunicationData>> CollectData()
		{
			// Base sensor data comes first, and the version entries are appended after it.
			var collection = await base.CollectData();
			// Device info is fetched once and cached; if the read fails it stays null, so the next
			// collection tries again.
			if (deviceInfo == null)
			{
				try
				{
					guardWrapper.Wait();
					deviceInfo = await GetDeviceInfo();
				}
				finally 
				{
					guardWrapper.Release();
				}
			}

			// Without device info, no version entries are added and only the base data is
			// returned.
			if (deviceInfo != null)
			{
				collection.Add(new DeviceCommunicationData(DeviceInstance,
					DramPathTokenParser.Instance.CreateToken(DramSensorType.DramRgbProAppVersion, LedType), ByteDataSerializer.ConvertToBytes(deviceInfo.Application.ToString())));
				collection.Add(new DeviceCommunicationData(DeviceInstance,
					DramPathTokenParser.Instance.CreateToken(DramSensorType.DramRgbProBootloaderVersion, LedType), ByteDataSerializer.ConvertToBytes(deviceInfo.Bootloader.ToString())));
			}
			return collection;
		}

        #region Commands

	    /// <summary>
	    /// A null settings object, e.g. when no slot entry matched, sends no commands at all.
	    /// </summary>
	    private async Task LedSettings(DramRgbProSingleLedSettings settings)
	    {
	        if (settings != null)
	        {
	            BasicSelector basic;
	            AdvancedSelector advanced;
	            Selector selector = null;
	            // Animated effects use a BasicSelector with two colors, speed, direction and color
	            // mode, while AnimationNone uses an AdvancedSelector holding only the first color.
	            if (settings.EffectType != DramRgbProEffectType.AnimationNone)
	            {
	                basic = new BasicSelector();
	                basic.ColorMode = settings.ColorMode;
	                basic.Direction = settings.Direction;
	                basic.EffectType = settings.EffectType;
	                basic.Speed = settings.Speed;
	                basic.Color1 = settings.FirstColor;
	                basic.Color2 = settings.SecondColor;
	                selector = basic;
	            }
	            else
	            {
	                advanced = new AdvancedSelector();
	                advanced.EffectType = settings.EffectType;
	                advanced.IsEffecActiveWithMode = true;
	                advanced.Color = settings.FirstColor;
	                selector = advanced;
	            }

	            await SetSelector(selector);
	        }
	    }

	    /// <summary>
	    /// Sends the current elapsed time as a timer command, repeating after a failed write; the
	    /// post-decrement check allows ten repeats after the first attempt, so at most eleven
	    /// writes happen.
	    /// </summary>
	    private async Task TimeSync(DramRgbProCommand command, Func<long> getElapsed)
	    {
	        var ok = true;
	        var tries = 10;
	        const int delay = readDelay;
	        do
	        {
	            // Only the low 12 bits are kept, e.g. elapsed 0x12345 becomes short 0x2345 and
	            // then 0x0345.
	            var timer = (short) ((short) getElapsed() & 0x0FFF);
	            ok = SetTimer(timer, command);
	            if (!ok)
	            {
	                await Task.Delay(delay);
	            }
	        } while (!ok && tries-- > 0);
	    }

	    private bool SetTimer(short timer, DramRgbProCommand command)
	    {
	        // On a little-endian platform data[0] is the low byte and data[1] holds the top four
	        // timer bits.
	        var data = BitConverter.GetBytes(timer);
	        // The top timer bits are ORed into the command byte and the low byte is the data byte,
	        // e.g. 0x0345 sends command|0x03 with data 0x45, all in one unretried write.
	        return WriteSMBusWithoutRetries((byte) ((byte) command | data[1]), data[0]);
	    }

	    private async Task SetSmbSpeed(byte divider)
	    {
	        // The fixed 10 ms pause after the speed change runs whether or not the write
	        // succeeded.
	        await SafeWriteCommand(DramRgbProCommand.SetSMBSpeed, divider);
	        await Task.Delay(10);
	    }

	    private async Task DoUpdate(string path, Action<int> onProgress, Action onError)
	    {
	        // The whole image is loaded into memory before the transfer and the file stays open
	        // until the update finishes.
	        using (var file = new FileStream(path, FileMode.Open))
	        {
	            var data = new byte[file.Length];
	            file.Read(data, 0, data.Length);
	            await DramFwUpdate(data, onProgress, onError);
	        }
	    }

	    private async Task<bool> DramFwUpdate(byte[] data, Action<int> onProgress, Action onError)
	    {
	        // These locals, 10 tries and 300 ms, govern the mode switch and the per-block retries,
	        // not the class constants with the same purpose.
	        var writeTries = 10;
	        var writeDelay = 300;
	        var status = MotherboardChipsetHelper.GetDivider(chipset);

	        int i;
	        for (i = 0; i < writeTries; i++)
	        {
	            // Each attempt must pass every check in turn: mode switch, speed setting, test
	            // byte echo and bootloader PID; any failure starts the next attempt.
	            var enterBootloader = await SafeWriteCommand(DramRgbProCommand.SwitchMode, 0);
	            if (enterBootloader)
	            {
	                await Task.Delay(writeDelay);
	                await SetSmbSpeed(status);
	                // The device is expected to answer the written test byte with a different
	                // fixed value, which the next read compares against.
	                var ok = await SafeWriteCommand(DramRgbProCommand.SetTestByte, 0xAA);
	                if (ok)
	                {
	                    var resp = await SafeReadCommand(DramRgbProCommand.GetTestByte);
	                    if (resp == 0x55)
	                    {
	                        var info = await GetDeviceInfo();
	                        if (info != null && info.PID == BootloaderPid)
	                        {
	                            break;
	                        }
	                    }
	                }
	            }
	        }

	        // i reaches writeTries only when no attempt hit the break, i.e. the device never
	        // confirmed the bootloader.
	        if (i == writeTries)
	        {
	            onError();
	            return false;
	        }

	        var blockSize = await GetStorageBlockSize();
	        if (blockSize <= 0)
	        {
	            onError();
	            return false;
	        }

	        // Ceiling division, e.g. 1000 bytes with 256-byte blocks gives (1000 + 255) / 256 = 4
	        // blocks.
	        var blockCount = (data.Length + blockSize - 1) / blockSize;
	        var blockCountSlot = GetStorageBlockCount();
	        // The device must report room for at least the number of blocks the image needs, or
	        // the update stops before anything is written.
	        if (blockCountSlot <= 0 || blockCountSlot < blockCount)
	        {
	            onError();
	            return false;
	        }

	        // One buffer is reused for every block, so each block is fully overwritten before it
	        // is sent.
	        var block = new byte[blockSize];
	        for (byte blockIndex = 0; blockIndex < blockCount; blockIndex++)
	        {
	            int blockTry;
	            for (blockTry = 0; blockTry < writeTries; blockTry++)
	            {
	                // The slice for this block is rebuilt on every retry, and the last slice may
	                // be shorter than blockSize.
	                var blockArray = data.Skip(blockIndex * blockSize).Take(blockSize).ToArray();
	                Buffer.BlockCopy(blockArray, 0, block, 0, blockArray.Length);
	                int k;
	                // Pads a short last block with 0xFF, e.g. 1000 bytes in 256-byte blocks leave
	                // 232 bytes, so positions 232 to 255 are filled.
	                for (k = blockArray.Length; k < blockSize; k++)
	                {
	                    block[k] = 0xFF;
	                }

	                // The block is first staged through the binary channel; WriteApplication then
	                // stores it under blockIndex, and the device echoes that index when read back
	                // to confirm.
	                if (await SafeWriteBinaryData(block))
	                {
	                    int storageTry;
                        for (storageTry = 0; storageTry < blockRetries; storageTry++)
	                    {
	                        await SafeWriteCommand(DramRgbProCommand.WriteApplication, blockIndex);
	                        await Task.Delay(delayAfterWriteApplication);
	                        var resp = await SafeReadCommand(DramRgbProCommand.WriteApplication);
	                        if (resp == blockIndex)
	                        {
	                            break;
	                        }
	                    }

	                    // The store command is tried blockRetries (3) times; if the index is never
	                    // echoed, the whole update is abandoned rather than the block resent.
	                    if (storageTry == blockRetries)
	                    {
	                        onError();
	                        return false;
	                    }

	                    // A status that never turns OK leads to another full transfer of the same
	                    // block.
	                    var statusOk = await WaitStatus();
	                    if (statusOk)
	                    {
	                        break;
	                    }
	                }
	            }

	            if (blockTry == writeTries)
	            {
	                onError();
	                return false;
	            }

	            // Progress stops at 98 so that 99 and 100 mark checksum and mode switch, e.g. four
	            // blocks report 25, 50, 75, 98.
	            onProgress(Math.Min(98, (blockIndex + 1) * 100 / blockCount));
	        }

	        // The CRC32 covers only the unpadded image, and the device is told that exact length
	        // before it calculates its own.
	        if (await CheckAppChecksum(data, Crc32.Compute(data)))
	        {
	            onProgress(99);
	            // Mode argument 1 switches back from the bootloader, and the speed divider is sent
	            // again afterwards.
	            await SafeWriteCommand(DramRgbProCommand.SwitchMode, 1);
	            await Task.Delay(writeDelay);
	            await WaitStatus();
	            await SetSmbSpeed(status);

	            // Clearing the cache makes the next CollectData read the new application and
	            // bootloader versions.
	            deviceInfo = null;
	            onProgress(100);
	            return true;
	        }

	        onError();
	        return false;
	    }

	    private async Task<bool> CheckAppChecksum(byte[] data, uint crc)
	    {
	        const int checkTries = 10;
	        const int checkDelay = delayAfterGetAppChecksum;
	        uint? appCrc = null;

	        for (var i = 0; i < checkTries; i++)
	        {
	            // The image length goes out as four BitConverter bytes so that the device checks
	            // the same byte count as the local CRC.
	            if (await SafeWriteBinaryData(BitConverter.GetBytes(data.Length)))
	            {
	                if (await SafeWriteCommand(DramRgbProCommand.CalculateAppStorageCrc, 0))
	                {
	                    // The device needs time to compute its CRC before the result is read
	                    // through the binary channel.
	                    await Task.Delay(checkDelay);
	                    appCrc = await SafeReadBinaryUWord();
	                    if (appCrc.HasValue && appCrc.Value == crc)
	                    {
	                        return true;
	                    }
	                }
	            }
	        }

	        return false;
	    }

	    /// <summary>
	    /// Polls the status every 100 ms until the OK flag appears; the counter starts at 100, so a
	    /// module that never reports OK gives up after about ten seconds and returns false.
	    /// </summary>
	    private async Task<bool> WaitStatus()
	    {
	        var code = delayAfterBlockError;
	        DramRgbProStatus? status = null;
	        while (true)
	        {
	            status = await GetStatus();
	            if ((status.HasValue && status.Value.HasFlag(DramRgbProStatus.OK)) || code-- <= 0)
	            {
	                break;
	            }

	            var statusDeley = delayAfterBlockError;
	            await Task.Delay(statusDeley);
	        }

	        // code is still 0 or more after an OK status, and drops to -1 only when the countdown
	        // runs out.
	        return code >= 0;
	    }

	    private int GetStorageBlockCount()
	    {
	        // A single-byte register read through the base class; the byte is returned as the
	        // count.
	        if (ReadSMBus(0x43, out var count))
	        {
	            return count;
	        }

	        // -1 tells DramFwUpdate that the read failed, and it treats that as an error.
	        return -1;
	    }

	    private async Task<int> GetStorageBlockSize()
	    {
	        // The size comes back as a four-byte signed value through the binary channel; -1
	        // reports a failed command or read.
	        if (await SafeWriteCommand(DramRgbProCommand.GetStorageBlockSize))
	        {
	            if (await SafeReadBinaryWord() is { } data)
	            {
	                return data;
	            }
	        }

	        return -1;
	    }

	    private async Task<DramRgbProDeviceInfo> GetDeviceInfo()
	    {
	        if (await SafeWriteCommand(DramRgbProCommand.GetDeviceInfo))
	        {
	            // The device info record is 30 bytes long, and a checksum failure gives null
	            // instead of a partial record.
	            if (await SafeReadBinaryData(30) is { } data)
	            {
	                return new DramRgbProDeviceInfo(data);
	            }
	        }

	        return null;
	    }

	    /// <summary>
	    /// WriteCommand and ReadCommand make one attempt each; the Safe variants below add the
	    /// retries.
	    /// </summary>
	    private bool WriteCommand(DramRgbProCommand cmd, byte data = 0)
	    {
	        return WriteSMBusWithoutRetries((byte) cmd, data);
	    }

	    private byte? ReadCommand(DramRgbProCommand cmd)
	    {
	        if (ReadSMBusWithoutRetries((byte) cmd, out byte result))
	        {
	            return result;
	        }

	        return null;
	    }

	    private async Task<bool> SafeWriteCommand(DramRgbProCommand cmd, byte data = 0)
	    {
	        // Up to 15 attempts with 10 ms between them, so a device that never answers costs
	        // about 150 ms per command.
	        for (var i = 0; i < writeRetries; i++)
	        {
	            if (WriteCommand(cmd, data))
	            {
	                return true;
	            }

	            await Task.Delay(writeDelay);
	        }

	        return false;
	    }

	    private async Task<byte?> SafeReadCommand(DramRgbProCommand cmd)
	    {
	        for (var i = 0; i < readRetries; i++)
	        {
	            if (ReadCommand(cmd) is { } value)
	            {
	                return value;
	            }

	            await Task.Delay(readDelay);
	        }

	        return null;
	    }

	    /// <summary>
	    /// Any failed byte or checksum mismatch restarts the transfer from BinaryStart, up to 15
	    /// times, since the device checksum covers everything since the last start.
	    /// </summary>
	    private async Task<bool> SafeWriteBinaryData(byte[] data)
	    {
	        const int writeTries = readRetries;
	        DramRgbProChecksum checksum;
	        byte? responseChecksum = null;

	        for (var i = 0; i < writeTries; i++)
	        {
	            checksum = new DramRgbProChecksum(0);
	            var writeBinaryStart = await SafeWriteCommand(DramRgbProCommand.BinaryStart, 0);
	            if (writeBinaryStart)
	            {
	                int j;
	                for (j = 0; j < data.Length; j++)
	                {
	                    var writeByte = await SafeWriteCommand(DramRgbProCommand.SetBinaryData, data[j]);
	                    if (!writeByte)
	                    {
	                        break;
	                    }

	                    // Only bytes the device accepted go into the local checksum, which is then
	                    // compared with the device's GetChecksum reply.
	                    checksum.Add(data[j]);
	                }

	                if (j == data.Length)
	                {
	                    responseChecksum = await SafeReadCommand(DramRgbProCommand.GetChecksum);
	                    if (responseChecksum.HasValue && checksum.Check(responseChecksum.Value))
	                    {
	                        return true;
	                    }

	                    // A checksum mismatch is followed by 100 ms before the transfer is
	                    // repeated.
	                    await Task.Delay(100);
	                }
	            }
	        }

	        return false;
	    }

	    /// <summary>
	    /// Same framing as SafeWriteBinaryData, but reads byte by byte and allows only three
	    /// attempts; null means every attempt failed.
	    /// </summary>
	    private async Task<byte[]> SafeReadBinaryData(int length)
	    {
	        const int readTries = 3;
	        var data = new byte[length];
	        DramRgbProChecksum checksum;
	        for (var i = 0; i < readTries; i++)
	        {
	            checksum = new DramRgbProChecksum(0);
	            var writeBinaryStart = await SafeWriteCommand(DramRgbProCommand.BinaryStart, 0);
	            if (writeBinaryStart)
	            {
	                int j;
	                for (j = 0; j < data.Length; j++)
	                {
	                    // A byte that stays unreadable after all read retries ends this attempt,
	                    // and the next attempt starts over from BinaryStart.
	                    var value = await SafeReadCommand(DramRgbProCommand.GetBinaryData);
	                    if (value == null)
	                    {
	                        break;
	                    }

	                    data[j] = value.Value;
	                    checksum.Add(value.Value);
	                }

	                if (j == data.Length)
	                {
	                    var responseChecksum = await SafeReadCommand(DramRgbProCommand.GetChecksum);

	                    if (responseChecksum.HasValue && checksum.Check(responseChecksum.Value))
	                    {
	                        return data;
	                    }
	                    await Task.Delay(100);
	                }
	            }
	        }

	        return null;
	    }

	    private async Task<int?> SafeReadBinaryWord()
	    {
	        var data = await SafeReadBinaryData(4);
	        if (data != null)
	        {
	            // The four bytes are read in platform byte order, which is little-endian on usual
	            // hardware, giving a signed value.
	            return BitConverter.ToInt32(data, 0);
	        }

	        return null;
	    }

	    private async Task<uint?> SafeReadBinaryUWord()
	    {
	        var data = await SafeReadBinaryData(4);
	        if (data != null)
	        {
	            // Unsigned form of SafeReadBinaryWord, used for comparing against CRC32 results.
	            return BitConverter.ToUInt32(data, 0);
	        }

	        return null;
	    }

	    #endregion

	    #region Settings commands

	    /// <summary>
	    /// The payload is staged through the binary channel, then WriteConfiguration commits it to
	    /// the block named by configType.
	    /// </summary>
	    private async Task<bool> SafeWriteConfiguration(byte[] data, DramRgbProConfigurationType configType)
	    {
	        var ok1 = await SafeWriteBinaryData(data);
	        if (ok1)
	        {
	            if (await SafeWriteCommand(DramRgbProCommand.WriteConfiguration, (byte)configType))
	            {
	                // The wait only gives the device time to finish; true is returned once the
	                // commit command has been accepted.
	                await WaitStatus();

	                return true;
	            }
	            
	        }

	        return false;
	    }

		/// <summary>
		/// Sets the geometry.
		/// </summary>
		/// <param name="geometry">The geometry.</param>
		/// <returns></returns>
		private async Task SetGeometry(byte[] geometry)
		{
			// The geometry block is rewritten only when the device checksum differs, so repeated
			// effect calls with the same layout send no block data.
			var crcOk = await CheckCrc(geometry, DramRgbProConfigurationType.Geometry);
			if (!crcOk)
			{
				await SafeWriteConfiguration(geometry, DramRgbProConfigurationType.Geometry);
			}
		}

		private async Task SetSelector(Selector selector)
		{
			// Only a static (AnimationNone) advanced selector brings in the static color block;
			// basic selectors write only the selector block.
			var isCorrect = selector.EffectType == DramRgbProEffectType.AnimationNone && selector is AdvancedSelector;
			var effectData = new byte[0];
			if (isCorrect)
			{
				// Ten identical entries of four bytes each make a 40-byte block, e.g. pure red
				// gives FF 00 00 FF repeated ten times.
				var colors = Enumerable.Repeat((selector as AdvancedSelector).Color, 10);
				effectData = colors.SelectMany(item => new byte[] { item.Red, item.Green, item.Blue, 0xFF }).ToArray();
				var crcOk = await CheckCrc(effectData, DramRgbProConfigurationType.StaticEffectConfig);
				if (!crcOk)
				{
					await SafeWriteConfiguration(effectData, DramRgbProConfigurationType.StaticEffectConfig);
				}
			}
			// The selector block goes last, after any static colors it may rely on are already
			// stored.
			var isSelectorOk = await CheckCrc(selector.Data, DramRgbProConfigurationType.Selector);
			if (!isSelectorOk)
			{
				await SafeWriteConfiguration(selector.Data, DramRgbProConfigurationType.Selector);
			}
		}

		/// <summary>
		/// Sets the brightness.
		/// </summary>
		/// <param name="brightness">The brightness.</param>
		/// <returns></returns>
		private async Task SetBrightness(byte brightness)
		{
			// Brightness takes the first byte of the four-byte general block, and the other three
			// bytes are written as zero.
			var data = new byte[] {brightness, 0, 0, 0};
			var checkOk = await CheckCrc(data, DramRgbProConfigurationType.General);
			if (!checkOk)
			{
				await SafeWriteConfiguration(data, DramRgbProConfigurationType.General);
			}
		}

		/// <summary>
		/// Checks the CRC.
		/// </summary>
		/// <returns></returns>
		private async Task<bool> CheckCrc(byte[] data, DramRgbProConfigurationType config)
		{
			// A failed checksum read yields false, so the caller writes the block instead of
			// skipping it.
			var checksum = await CalculateConfigurationBlockCrc(config);
			var calculatedSum = new DramRgbProChecksum(0);
			calculatedSum.Add(data);
			return checksum.HasValue && calculatedSum.Check(checksum.Value);
		}

		private async Task<byte?> CalculateConfigurationBlockCrc(DramRgbProConfigurationType config)
		{
			var isOk = await SafeWriteCommand(DramRgbProCommand.CalculateConfigurationBlockCrc, (byte)config);
			if (isOk)
			{
				var data = await SafeReadBinaryData(4);
				if (data != null)
				{
					// The checksum is read as four bytes, and only the first is compared with the
					// single-byte local checksum.
					return data[0];
				}
			}
			return null;
		}

		private async Task<DramRgbProStatus?> GetStatus()
		{
			var data = await SafeReadCommand(DramRgbProCommand.GetStatus);
			if (data.HasValue)
			{
				// The raw byte is cast to the flags enum, and WaitStatus tests only its OK flag.
				return (DramRgbProStatus)data.Value;
			}
			return null;
		}

        #endregion Settings commands
    }
}
