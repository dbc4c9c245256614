namespace CyvaVan.Core.Services.Devices
{
    /// <summary>
    /// The client's display adapters: the simulated one in test mode, else the real ones.
    /// </summary>
    public class DisplayAdapterComponentFactory : AmdComponentFactory
    {
        public DisplayAdapterComponentFactory(bool isTestMode)
            : base(isTestMode)
        {
        }
    }
}
