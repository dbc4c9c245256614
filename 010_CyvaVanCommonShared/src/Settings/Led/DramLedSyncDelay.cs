/*
 * Four delay levels, None to Long (0 to 3); the uppercase and descriptive names are aliases.
 */
namespace CyvaVan.Common.Shared.Settings.Led
{
    public enum DramLedSyncDelay
    {
        None,
        Short,
        Medium,
        Long,
        Off = None,
        NO_DELAY = None,
        TurnOnImmediately = None,
        SHORT = Short,
        MEDIUM = Medium,
        LONG = Long,
    }
}
