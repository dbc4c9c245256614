/*
 * Declares a public class with no members in the sensors view-model namespace, so its instances
 * hold no state.
 */
using CyvaVan.Core.Controls;
using CyvaVan.Core.FirstStartUpWizard;
using CyvaVan.Core.Localization;
using CyvaVan.Core.ViewModels.Settings.Devices.Macro;
using System.Windows;
using System.Windows.Controls;

namespace CyvaVan.Core.ViewModels.Sensors
{
    public class CoolitLedModeTooltipConverter
    {

    }
}
