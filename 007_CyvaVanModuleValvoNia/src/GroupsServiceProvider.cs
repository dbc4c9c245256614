using System;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Module.ValvoNia
{
    /// <summary>
    /// Hands the groups service that the devices monitor registers to the coolers.
    /// </summary>
    internal sealed class GroupsServiceProvider
    {
        private static readonly Lazy<GroupsServiceProvider> lazy = new Lazy<GroupsServiceProvider>(() => new GroupsServiceProvider());

        private GroupsServiceProvider()
        {
        }

        internal static GroupsServiceProvider Instance { get { return lazy.Value; } }

        /// <summary>
        /// Null until the component's groups are registered.
        /// </summary>
        internal IGroupsService GroupsService { get; set; }
    }
}
