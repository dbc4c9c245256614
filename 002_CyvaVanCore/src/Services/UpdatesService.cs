using System;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// Provides methods and properties to query updates availability.
    /// </summary>
    public class UpdatesService
    {
        /// <summary>
        /// Software info site url.
        /// </summary>
        public const string LatestVersionUrl = "http://www.vendor.example/en/support/downloads";

        /// <summary>
        /// Url of test update file.
        /// </summary>
        public const string CheckUpdatesUrlTest = "http://updateserver.example/UpdateServer/Update.txt";
        private const string CheckUpdateUrlTest = "http://updateserver.example/UpdateServer/Update.txt";
        private const string CheckUpdateUrlRelease = "http://www3.vendor.example/software/CLINK/Update.txt";

        private readonly IAppSettings appSettings;

        /// <summary>
        /// Url of the update file.
        /// </summary>
        public readonly string CheckUpdatesUrl = CheckUpdateUrlRelease;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatesService"/> class.
        /// </summary>
        /// <param name="settings">The application settings.</param>
        public UpdatesService(IAppSettings settings)
        {
            appSettings = settings;
            CheckUpdatesUrl = CheckUpdateUrlRelease;
        }

        #region Properties

        /// <summary>
        /// Gets the current application version.
        /// </summary>
        public Version CurrentVersion
        {
            get
            {
                // This is the version of the assembly that contains UpdatesService. It may differ
                // from the entry executable's version if the two are built separately.
                return typeof(UpdatesService).Assembly.GetName().Version;
            }
        }

        /// <summary>
        /// Gets the latest published version.
        /// </summary>
        public Version LatestVersion { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether updates are never checked.
        /// </summary>
        public bool IsNeverCheckUpdates
        {
            get
            {
                return this.appSettings.IsNeverCheckUpdates;
            }

            set
            {
                // The opt-out is kept only in the app settings. CheckNeedUpdate reads it back from
                // there on every call.
                this.appSettings.IsNeverCheckUpdates = value;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Software updates availability status.
        /// </summary>
        public enum SoftwareUpdatesStatus
        {
            /// <summary>
            /// Update available to download.
            /// </summary>
            Available,

            /// <summary>
            /// The current version is the latest one.
            /// </summary>
            LatestVersion,

            /// <summary>
            /// Updates could not be checked.
            /// </summary>
            ErrorChecking
        }

        /// <summary>
        /// Checks whether an update is needed.
        /// </summary>
        /// <returns>True if an update is available.</returns>
        public async Task<bool> CheckNeedUpdate()
        {
            // With the opt-out set, no request is made at all, and the result is "no update".
            if (this.IsNeverCheckUpdates)
            {
                return false;
            }

            SoftwareUpdatesStatus status = await GetUpdatesAvailability();
            return status == SoftwareUpdatesStatus.Available;
        }

        /// <summary>
        /// Gets the updates availability.
        /// </summary>
        /// <returns>The updates availability status.</returns>
        public async Task<SoftwareUpdatesStatus> GetUpdatesAvailability()
        {
            try
            {
                // LatestVersion is assigned before the null check, so an unparsable reply sets it
                // to null. On a WebException it keeps its previous value. Exceptions other than
                // WebException reach the caller.
                this.LatestVersion = await GetLatestVersionAsync();
            }
            catch (WebException)
            {
                // latest version info not downloaded - error checking
                return SoftwareUpdatesStatus.ErrorChecking;
            }

            if (this.LatestVersion == null)
            {
                // latest version info not downloaded - error checking
                return SoftwareUpdatesStatus.ErrorChecking;
            }

            return CurrentVersion < this.LatestVersion ?
                SoftwareUpdatesStatus.Available :
                SoftwareUpdatesStatus.LatestVersion;
        }

        /// <summary>
        /// Downloads the latest published version.
        /// </summary>
        /// <returns>The latest version, or null if it could not be parsed.</returns>
        public async Task<Version> GetLatestVersionAsync()
        {
            //// to avoid making the app seem unresponsive, download the data and do 
            //// everything else on a background thread
            WebClient client = new WebClient();
            // DownloadString blocks, so it runs on a pool thread. A WebException it throws
            // surfaces at this await.
            string latestVersion = await Task.Run(() => client.DownloadString(CheckUpdatesUrl));

            // If the text cannot be parsed, newVer is null. The caller reports that as
            // ErrorChecking.
            Version.TryParse(latestVersion, out var newVer);
            return newVer;
        }

        /// <summary>
        /// Opens the download site.
        /// </summary>
        public void OnUpdate()
        {
            // With a URL as the argument, the shell opens it in the default browser.
            Process.Start(LatestVersionUrl);
        }

        #endregion
    }
}
