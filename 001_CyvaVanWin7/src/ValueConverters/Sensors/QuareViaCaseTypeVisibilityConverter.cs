/*
 * Turns a case sensor type into a visibility: by default only Generic is shown, and any other type
 * is collapsed.
 */
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
using CyvaVan.Module.QuareVia;
using System.Windows;

namespace CyvaVan.Win7.ValueConverters.Sensors
{
	public class QuareViaCaseTypeVisibilityConverter : OneWayValueConverter
	{
		/// <summary>
		/// When true, only Logo is shown instead, so Generic and any other type are collapsed.
		/// </summary>
		public bool IsInverted
		{
			get;
			set;
		}

		protected override object DoConvert(object value, object parameter)
		{
			var caseTypeSensorType = (QuareViaCaseSensorType)value;

			if (IsInverted)
			{
				return caseTypeSensorType == QuareViaCaseSensorType.Logo ? Visibility.Visible : Visibility.Collapsed;
			}

			return caseTypeSensorType == QuareViaCaseSensorType.Generic ? Visibility.Visible : Visibility.Collapsed;
		}
	}
}
