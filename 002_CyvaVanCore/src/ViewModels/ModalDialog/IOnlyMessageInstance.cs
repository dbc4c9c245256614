namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// A message that shows at most once at a time.
    /// </summary>
    public interface IOnlyMessageInstance
    {
        bool IsInstanceExists { get; }

        void ReleaseInstance();

        void UseInstance();
    }
}
