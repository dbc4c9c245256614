/*
 * String constants whose values equal their own names, for use as message identifiers.
 */
namespace CyvaVan.Common.Shared.Utils
{
    public static class Messages
    {
        public const string NeedReboot = "NeedReboot";
        public const string SuccessAsetekStore = "SuccessAsetekStore";
        public const string FailAsetekStore = "FailAsetekStore";
    }
}
