/*
 * Serializable profile descriptor. Only BaseType gets a default, Custom; Type keeps its enum
 * default, and Title and Id start null.
 */
using System;

namespace CyvaVan.Common.Shared.Settings
{
    [Serializable]
    public class ProfileSettings
    {
        public ProfileSettings()
        {
            this.BaseType = ProfileType.Custom;
        }

        public string Title { get; set; }

        public string Id { get; set; }

        public Int32 Order { get; set; }

        public ProfileType Type { get; set; }

        public ProfileType BaseType { get; set; }
    }
}
