/*
 * Nine skins with implicit values, from Dark at 0 through DeepDark at 8; Default is 5, not the
 * zero value.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public enum Skin
    {
        Dark,

        Light1,

        Light2,

        PlainDark,

        PlainLight,

        Default,

        Light,

        Lime,

        DeepDark,
    }
}
