using System;

namespace CyvaVan.Common.Shared.Settings
{
    /// <summary>
    /// Where the client's main window was last placed.
    /// </summary>
    [Serializable]
    public class MainWindowSettings
    {
    }
}
