/*
 * Lists seven languages; as the first member, English has the default value 0.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public enum ClinkLanguage
    {
        English,

        French,

        Spanish,

        Italian,

        German,

        Russian,

        Chinese,
    }
}
