namespace CyvaVan.Common.DevicesDefinitions.Common.DeviceIdentity
{
    /// <summary>
    /// Facts of the vendor's devices that follow from their product id.
    /// </summary>
    public static class Elmetec
    {
        /// <summary>
        /// Radiator fans of a pro liquid cooler: three on the 360 mm model, one on the 120 mm
        /// model, two on the others; 0 for a pid that is no pro liquid cooler.
        /// </summary>
        public static byte GetAsetekProFanCount(string pid)
        {
            switch ((Pids)VidPidConverter.ConvertPidFromStringToInt(pid))
            {
                case Pids.AsetekProH150iPro:
                    return 3;
                case Pids.AsetekProH115iPro:
                case Pids.AsetekProH110iPro:
                case Pids.AsetekProH100iPro:
                    return 2;
                case Pids.AsetekProH80iPro:
                    return 1;
                default:
                    return 0;
            }
        }
    }
}
