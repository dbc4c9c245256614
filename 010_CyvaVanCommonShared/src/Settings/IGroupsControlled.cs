/*
 * Contract for components that receive an IGroupsService through RegisterGroups.
 */
namespace CyvaVan.Common.Shared.Settings
{
    public interface IGroupsControlled
    {
        void RegisterGroups(IGroupsService groups);
    }
}
