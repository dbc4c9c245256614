namespace CyvaVan.Common.Shared.Communication
{
    public static class ServiceDefinitions
    {
        /// <summary>
        /// The name the service is registered under with the service manager.
        /// </summary>
        public const string ServiceName = "CyvaVanService";
    }
}
