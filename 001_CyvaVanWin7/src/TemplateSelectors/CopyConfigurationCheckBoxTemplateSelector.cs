/*
 * Shows a check box for an ICheckboxItemViewModel item that reports CanCheck, and a plain label
 * otherwise.
 */
namespace CyvaVan.Win7.TemplateSelectors
{
    using System.Windows;
    using System.Windows.Controls;
    using CyvaVan.Core.ViewModels.Interfaces;

    public class CopyConfigurationCheckBoxTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var model = item as ICheckboxItemViewModel;

            // Null items, items of other types and items that cannot be checked all get
            // LabelTemplate.
            if (model != null && model.CanCheck)
            {
                return this.CheckBoxTemplate;
            }

            return this.LabelTemplate;
        }

        public DataTemplate CheckBoxTemplate { get; set; }

        public DataTemplate LabelTemplate { get; set; }
    }
}
