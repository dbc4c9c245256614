/*
 * Holds one shared IGroupsService through a lazily built singleton; the property stays null until
 * something sets it.
 */
using CyvaVan.Common.Shared.Settings;
using System;

namespace CyvaVan.Module.ProDevices
{
    internal sealed class GroupsServiceProvider
    {
        private GroupsServiceProvider()
        {

        }

        /// <summary>
        /// Lazy's default thread-safe mode builds the single instance once, on the first read of
        /// Instance.
        /// </summary>
        private static readonly Lazy<GroupsServiceProvider> lazy = new Lazy<GroupsServiceProvider>(() => new GroupsServiceProvider());

        internal static GroupsServiceProvider Instance { get { return lazy.Value; } }
        internal IGroupsService GroupsService { get; set; }
    }
}
