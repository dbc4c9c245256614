/*
 * Reads and sets whether the application runs at system startup.
 */
namespace CyvaVan.Core.Services
{
    public interface IUtilService
    {
        bool GetApplicationRunAtStartup();

        void SetupApplicationRunAtStartup(bool runAtStartup);
    }
}
