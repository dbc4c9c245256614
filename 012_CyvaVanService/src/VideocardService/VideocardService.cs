/*
 * Keeps a videocard name in memory, starting as empty.
 */
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Service.VideocardService
{
    /// <inheritdoc/>
    public class VideocardService : IVideocardService
    {
        private string videocardName = string.Empty;

        /// <inheritdoc/>
        public string GetName()
        {
            return videocardName;
        }

        /// <inheritdoc/>
        public void SetName(string gpuName)
        {
            // A null name is stored as empty, so GetName never returns null.
            videocardName = gpuName ?? string.Empty;
            return;
        }
    }
}
