namespace CyvaVan.Common.Shared.Extensions
{
    public static class ObjectExt
    {
        /// <summary>
        /// The object as T, or null when it is no T.
        /// </summary>
        public static T As<T>(this object source) where T : class
        {
            return source as T;
        }
    }
}
