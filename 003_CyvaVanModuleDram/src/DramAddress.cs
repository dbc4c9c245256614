namespace CyvaVan.Module.Dram
{
    /// <summary>
    /// Where a module's lighting controller answers: the bus controller and the module's address
    /// on it.
    /// </summary>
    internal struct DramAddress
    {
        public DramAddress(byte controllerIndex, byte slotAddress)
        {
            this.ControllerIndex = controllerIndex;
            this.SlotAddress = slotAddress;
        }

        public byte ControllerIndex { get; }

        public byte SlotAddress { get; }
    }
}
