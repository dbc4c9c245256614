namespace CyvaVan.Core.ViewModels.CpuId.Tiles
{
    /// <summary>
    /// A tile that gathers pieces the hardware monitor reads.
    /// </summary>
    public interface ICpuIdTileViewModel
    {
    }
}
