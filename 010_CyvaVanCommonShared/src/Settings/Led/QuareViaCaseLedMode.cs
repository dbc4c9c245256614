#region using


#endregion

namespace CyvaVan.Common.Shared.Settings.Led
{
    /// <summary>
    ///     Enumeration of supported led modes
    /// </summary>
    public enum QuareViaCaseLedMode
    {
        /// <summary>
        ///     Static
        /// </summary>
        Static = 0x00,

        /// <summary>
        ///     Breathing
        /// </summary>
        Breathing = 0x01,

        Single = Static,

        Animation = Breathing
    }
}
