/*
 * Four tile sizes; Large is the zero value and ExtraSmall is 3.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public enum TileSize
    {
        Large,

        Medium,

        Small,

        ExtraSmall,
    }
}
