/*
 * Lets callers store and read back a GPU name as a string.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IVideocardService
    {
        void SetName(string gpuName);
        string GetName();
    }
}
