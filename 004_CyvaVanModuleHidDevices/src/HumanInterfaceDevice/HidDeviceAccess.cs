namespace HumanInterfaceDevice
{
    public enum HidDeviceAccess
    {
        /// <summary>
        /// Read and write, and no other handle to the device meanwhile.
        /// </summary>
        ReadWrite,

        ReadWriteNonExclusive,
    }
}
