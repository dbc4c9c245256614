namespace CyvaVan.Common.Shared.Communication
{
    public static class CommunicationDefinitions
    {
        /// <summary>
        /// Where the service serves its hubs (under /signalr) when started without -url.
        /// </summary>
        public const string ServiceUrl = "http://127.0.0.1:8085/";
    }
}
