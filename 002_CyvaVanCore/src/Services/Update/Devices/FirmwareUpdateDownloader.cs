using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.ModalDialog;

namespace CyvaVan.Core.Services.Update.Devices
{
    /// <summary>
    /// Fetches firmware from the update server. For each kind of device the server keeps
    /// "&lt;vid&gt;_&lt;pid&gt;.txt", whose one line holds the latest version and the name of its
    /// file, e.g. "1.0.9 h100i_1_0_9.bin".
    /// </summary>
    public static class FirmwareUpdateDownloader
    {
        public const string FirmwareServerUrl = "http://www3.vendor.example/software/CLINK/Firmware/";

        /// <summary>
        /// Downloads the latest firmware into the firmware folder and returns the file's path.
        /// </summary>
        public static async Task<string> LoadFirmware(DeviceDistinguishInfo device, CancellationToken cancellationToken)
        {
            string[] latest = await GetLatest(device, cancellationToken);
            string folder = UtilFunctions.GetFirmwareUpdateFolderPath();
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileName(latest[1]));
            return await Download(
                async client =>
                {
                    await client.DownloadFileTaskAsync(new Uri(FirmwareServerUrl + latest[1]), path);
                    return path;
                },
                cancellationToken);
        }

        public static Task<string> LoadFirmware(IFirmwareUpdateable device, CancellationToken cancellationToken)
        {
            return LoadFirmware(device.InstanceKey.DeviceTypeInfo, cancellationToken);
        }

        /// <summary>
        /// Offers the server's version when it is newer than the device's. A device the server
        /// cannot be asked about is offered nothing.
        /// </summary>
        public static async Task CheckForFirmwareUpdate(BaseDevicesItemViewModel item)
        {
            try
            {
                Version latest = Version.Parse((await GetLatest(item.InstanceKey.DeviceTypeInfo, CancellationToken.None))[0]);
                Version current;
                bool newer = !Version.TryParse(item.FirmwareVersion, out current) || latest > current;
                item.FirmwareVersionAvailable = newer ? latest.ToString() : string.Empty;
            }
            catch (Exception exception) when (exception is WebException || exception is FormatException || exception is IndexOutOfRangeException)
            {
                item.FirmwareVersionAvailable = string.Empty;
            }
        }

        private static async Task<string[]> GetLatest(DeviceDistinguishInfo device, CancellationToken cancellationToken)
        {
            string text = await Download(client => client.DownloadStringTaskAsync(new Uri($"{FirmwareServerUrl}{device.Vid}_{device.Pid}.txt")), cancellationToken);
            return text.Trim().Split(new[] { ' ' }, 2);
        }

        /// <summary>
        /// A download stopped by the token ends as cancelled, not as failed.
        /// </summary>
        private static async Task<T> Download<T>(Func<WebClient, Task<T>> download, CancellationToken cancellationToken)
        {
            using (var client = new WebClient())
            using (cancellationToken.Register(client.CancelAsync))
            {
                try
                {
                    return await download(client);
                }
                catch (WebException) when (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }
        }
    }
}
