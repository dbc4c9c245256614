namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// Describes external temperature availability and provider
    /// </summary>
    public enum ExternalTemperatureSetting
    {
        // No external temperature available
        None,
        
        // External temperature is provided by internal Asetek led
        Led,

        // External temperature is provided by internal Asetek Fan
        Fan,
    }
}
