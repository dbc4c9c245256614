namespace CyvaVan.Core.Scripting
{
    public static class SensorsOrderDefinitions
    {
        /// <summary>
        /// The place a sensor's order number stands for in the settings: sensors without one
        /// (negative) go last.
        /// </summary>
        public static int GetSettingsOrder(int order)
        {
            return order < 0 ? int.MaxValue : order;
        }
    }
}
