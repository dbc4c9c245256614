/*
 * Serializable over-current protection settings for one PSU page. The fault limit defaults to 40,
 * and the enable flag depends on the page and the model.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Extensions;

namespace CyvaVan.Common.Shared.Settings
{
	using System;

	[System.Serializable]
	public class PSUOCPSettings
    {
        /// <summary>
        /// Leaves EnableOCP false, FaultLimit 0 and Instance null.
        /// </summary>
        public PSUOCPSettings() { }

        public PSUOCPSettings(PSUOCPPageInstance instance)
        {
            Instance = instance;

            this.EnableOCP = DefaultOCPEnabled(instance);
            this.FaultLimit = DefaultOCPFaultValue;
        }

        public PSUOCPPageInstance Instance { get; set; }

        public bool EnableOCP { get; set; }

        public int FaultLimit { get; set; }

        public const int DefaultOCPFaultValue = 40;
        public const int DefaultCommonOCPPageIndex = -1;

        /// <summary>
        /// Page index -1 marks the common page, which is always enabled. Otherwise one listed model
        /// string is disabled and every other model is enabled. A null instance throws here.
        /// </summary>
        private bool DefaultOCPEnabled(PSUOCPPageInstance instance)
        {
            if (instance.PageIndex == DefaultCommonOCPPageIndex)
            {
                return true;
            }
            switch (instance.DeviceModel)
            {
                case "AX1200i":
                    return false;
                default:
                    return true;
            }
        }
    }
}
