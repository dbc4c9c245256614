namespace CyvaVan.Common.DevicesDefinitions.ProDevices
{
    public static class ProDeviceProtocolHelper
    {
        /// <summary>
        /// The lowest protocol whose devices detect the kind of fan on each port: the PWM protocol.
        /// </summary>
        public const ProDeviceProtocol FanDetectionProtocolLevel = ProDeviceProtocol.PWM;
    }
}
