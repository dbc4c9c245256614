using CyvaVan.Core.ViewModels.Interfaces;

namespace CyvaVan.Win7.ValueConverters
{
	/// <summary>
	/// Converter checks if a ViewModel is inherited from ICanStoreSettings and returns appropriate visibility.
	/// </summary>
	public class CanStoreSettingsVisibilityConverter : OneWayValueConverter
    {
		protected override object DoConvert(object value, object parameter)
		{
			// Null, or any view model without ICanStoreSettings, collapses the element rather than
			// just hiding it.
			return value is ICanStoreSettings ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}
	}
}
