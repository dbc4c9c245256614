/*
 * Picks the DataTemplate for a tile from the runtime type of its view model, using templates
 * assigned to its properties. Device view models run through a fixed sequence of type checks and
 * the first match wins, so a type that passes two checks gets the earlier template. For
 * cooling-node and alert-reset tiles it also binds the hosting ContentPresenter's Visibility to a
 * boolean on the data, so those tiles collapse when the value is false. An item no check matches
 * gets null.
 */
namespace CyvaVan.Win7.TemplateSelectors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using CyvaVan.Core.ViewModels;
    using CyvaVan.Core.ViewModels.BarbudaAntigua.Antigua;
    using CyvaVan.Core.ViewModels.BarbudaAntigua.Barbuda;
    using CyvaVan.Core.ViewModels.BarbudaAntigua.Jotun;
    using CyvaVan.Core.ViewModels.CpuId.Tiles;
    using CyvaVan.Core.ViewModels.Coolit;
    using CyvaVan.Core.ViewModels.Dram;
    using CyvaVan.Core.ViewModels.ProDevices.Crystal;
    using CyvaVan.Core.ViewModels.ProDevices.Revenant;
    using CyvaVan.Core.ViewModels.ProDevices.Snark;
    using CyvaVan.Core.ViewModels.ProDevices.SpecOmega;
    using CyvaVan.Core.ViewModels.ProDevices.Surtur;
    using CyvaVan.Core.ViewModels.PSU;
    using CyvaVan.Core.ViewModels.RobbinsPSU;

    public class TileTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DeviceViewModelTemplate { get; set; }

        public DataTemplate CpuIdUnitViewModelTemplate { get; set; }

        public DataTemplate ValvoNiaViewModelTemplate { get; set; }

        public DataTemplate GenericPSUTemplate { get; set; }

        public DataTemplate AlertStateResetButtonTemplate { get; set; }

        public DataTemplate CoolitCoolerTemplate { get; set; }

        public DataTemplate WhiptailTemplate { get; set; }

        public DataTemplate BarbudaTemplate { get; set; }

        public DataTemplate BarbudaAntiguaLedTemplate { get; set; }

        public DataTemplate JotunLedTemplate { get; set; }

        public DataTemplate CrystalLedTemplate { get; set; }

        public DataTemplate CoolingNodeTemplate { get; set; }

        public DataTemplate LightingNodeTemplate { get; set; }

        public DataTemplate RobbinsPsuTemplate { get; set; }

        public DataTemplate BootloaderTemplate { get; set; }

        public DataTemplate DramLedsTemplate { get; set; }

        public DataTemplate DramsTemplate { get; set; }

        public DataTemplate DisplayAdapterTemplate { get; set; }

        public DataTemplate ValvoNiaProViewModelTemplate { get; set; }

        public DataTemplate SpecOmegaLedTemplate { get; set; }

        public DataTemplate CueDeviceTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Device checks run only when the container is a FrameworkElement and the item derives
            // from DeviceViewModelBase; a device that none of them matches falls through to the
            // alert check and then to null.
            if (container is FrameworkElement && item is DeviceViewModelBase)
            {
                // CueDeviceViewModel is tested first, so it takes priority over any later check it
                // might also satisfy.
                if (item is CueDeviceViewModel)
                {
                    return this.CueDeviceTemplate;
                }
                if (item is ICpuIdTileViewModel)
                {
                    return this.CpuIdUnitViewModelTemplate;
                }
                // Because checks run in order, a ValvoNiaProViewModel that is also a
                // ValvoNiaViewModelBase receives ValvoNiaViewModelTemplate here and never reaches
                // the next check.
                if (item is ValvoNiaViewModelBase)
                {
                    return this.ValvoNiaViewModelTemplate;
                }
                if (item is ValvoNiaProViewModel)
                {
                    return this.ValvoNiaProViewModelTemplate;
                }
                if (item is IPSUViewModel)
                {
                    return this.GenericPSUTemplate;
                }
                if (item is CoolitCoolerViewModel)
                {
                    return this.CoolitCoolerTemplate;
                }
                if (item is WhiptailViewModel)
                {
                    return this.WhiptailTemplate;
                }
                if (item is RobbinsPsuViewModel)
                {
                    return this.RobbinsPsuTemplate;
                }
                // The container must be a ContentPresenter; any other FrameworkElement makes the
                // as-cast null and the SetBinding call below throw a NullReferenceException.
                if (item is CoolingNodeViewModel)
                {
                    // The binding has no Source, so NotEmpty is resolved against the presenter's
                    // DataContext; false becomes Collapsed through BooleanToVisibilityConverter,
                    // so the tile takes no space.
                    var visibilityBinding = new Binding
                    {
                        Path = new PropertyPath("NotEmpty"),
                        Converter = new BooleanToVisibilityConverter()
                    };

                    (container as ContentPresenter).SetBinding(UIElement.VisibilityProperty, visibilityBinding);

                    return this.CoolingNodeTemplate;
                }
                if (item is LightingNodeViewModel)
                {
                    return this.LightingNodeTemplate;
                }
                // Several device families share BarbudaTemplate, and the LED check below groups
                // five LED types under BarbudaAntiguaLedTemplate, while the SpecOmega, Jotun and
                // Crystal LED types each get their own template.
                if (item is BarbudaDeviceViewModel
                    || item is JotunDeviceViewModel
                    || item is RevenantDeviceViewModel
                    || item is SurturDeviceViewModel
                    || item is CrystalDeviceViewModel)
                {
                    return this.BarbudaTemplate;
                }
                if (item is BarbudaLedDeviceViewModel
                    || item is AntiguaLedDeviceViewModel
                    || item is RevenantLedDeviceViewModel
                    || item is SnarkLedDeviceViewModel
                    || item is SurturLedDeviceViewModel)
                {
                    return this.BarbudaAntiguaLedTemplate;
                }
                if (item is SpecOmegaLedDeviceViewModel)
                {
                    return this.SpecOmegaLedTemplate;
                }
                if (item is JotunLedDeviceViewModel)
                {
                    return this.JotunLedTemplate;
                }
                if (item is CrystalLedDeviceViewModel)
                {
                    return this.CrystalLedTemplate;
                }
                // Bootloader view models of every family listed here share one BootloaderTemplate.
                if (item is BarbudaBootloaderDeviceViewModel
                    || item is AntiguaBootloaderDeviceViewModel
                    || item is JotunBootloaderDeviceViewModel
                    || item is RevenantBootloaderDeviceViewModel
                    || item is SpecOmegaBootloaderDeviceViewModel
                    || item is SnarkBootloaderDeviceViewModel
                    || item is SurturBootloaderDeviceViewModel
                    || item is CrystalBootloaderDeviceViewModel)
                {
                    return this.BootloaderTemplate;
                }
                if (item is DramLedsViewModel)
                {
                    return this.DramLedsTemplate;
                }
                if (item is DramsViewModel)
                {
                    return this.DramsTemplate;
                }
                if (item is DisplayAdaptersTileViewModel)
                {
                    return this.DisplayAdapterTemplate;
                }
            }

            // Reached whenever no device check returned, whatever the container type; the
            // container must still be a ContentPresenter, and the tile's Visibility then follows
            // IsAlertStateOn.
            if (item is AlertStateResetTileViewModel)
            {
                var visibilityBinding = new Binding
                {
                    Path = new PropertyPath("IsAlertStateOn"),
                    Converter = new BooleanToVisibilityConverter()
                };

                (container as ContentPresenter).SetBinding(UIElement.VisibilityProperty, visibilityBinding);
                return this.AlertStateResetButtonTemplate;
            }

            // Returning null lets WPF fall back to its default presentation of the item.
            return null;
        }
    }
}
