namespace CyvaVan.Core.Services
{
    /// <summary>
    /// Writes the graphed sensors' values to the log file.
    /// </summary>
    public interface ILoggingService
    {
        /// <summary>
        /// Reads the chosen sensors and the log file's place again.
        /// </summary>
        void UpdateSettings();

        void TurnOn();

        void TurnOff();
    }
}
