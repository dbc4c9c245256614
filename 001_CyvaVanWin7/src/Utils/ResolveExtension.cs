using System;
using System.Windows.Markup;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Win7.Utils
{
    /// <summary>
    /// XAML markup that gives an object of the type, built by the client's container; the views
    /// whose view model is not handed to them take their DataContext from it.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public class ResolveExtension : MarkupExtension
    {
        public ResolveExtension(Type type)
        {
            this.Type = type;
        }

        [ConstructorArgument("type")]
        public Type Type { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ViewModelLocator.Container.Get(this.Type);
        }
    }
}
