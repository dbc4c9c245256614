namespace CyvaVan.Core.ViewModels.CpuId.Tiles
{
    /// <summary>
    /// The tile of one piece the hardware monitor reads, with its sensors.
    /// </summary>
    public interface ICpuIdTileViewModel
    {
    }
}
