/*
 * Extension methods turning a BarbudaIndexType into its zero-based index or one-based number, e.g.
 * Index2 gives 2 and 3.
 */
namespace CyvaVan.Common.DevicesDefinitions.Barbuda
{
    public static class BarbudaUtils
    {
        public static int ToIndex(this BarbudaIndexType fanIndex)
        {
            return (int)fanIndex;
        }

        public static int ToNumber(this BarbudaIndexType fanIndex)
        {
            return fanIndex.ToIndex() + 1;
        }
    }
}
