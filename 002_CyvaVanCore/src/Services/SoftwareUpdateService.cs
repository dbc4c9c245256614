namespace CyvaVan.Core.Services
{
    /// <summary>
    /// The program's own updates, under the name the client binds.
    /// </summary>
    public class SoftwareUpdateService : UpdatesService
    {
        public SoftwareUpdateService(IAppSettings settings)
            : base(settings)
        {
        }
    }
}
