/*
 * Chooses an icon template: a special one for temperature-or-current sensors, a default one for
 * any other ISensorViewModel, and null otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.TemplateSelectors
{
    public class IconTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(
            object item,
            System.Windows.DependencyObject container)
        {
            // This check comes before the interface check, so these sensors get their own template
            // even if they also implement ISensorViewModel.
            if (item is TempOrCurrentSensorViewModel)
            {
                return this.TempOrCurrentTemplate;
            }

            if (item is ISensorViewModel)
            {
                return this.DefaultTemplate;
            }

            return null;
        }

        public DataTemplate DefaultTemplate { get; set; }
        
        public DataTemplate TempOrCurrentTemplate { get; set; }
    }
}
