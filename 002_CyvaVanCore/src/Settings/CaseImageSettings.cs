using System;

namespace CyvaVan.Core.Settings
{
    /// <summary>
    /// The picture of the computer's case that the configure tab places sensors on.
    /// </summary>
    [Serializable]
    public class CaseImageSettings
    {
        public string ImagePath { get; set; }
    }
}
