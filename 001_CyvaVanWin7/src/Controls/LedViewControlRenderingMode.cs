namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// How an LED preview gets its colours: Direct shows the colours the device reports, Mimic
    /// computes the effect in the client.
    /// </summary>
    public enum LedViewControlRenderingMode
    {
        Direct,
        Mimic
    }
}
