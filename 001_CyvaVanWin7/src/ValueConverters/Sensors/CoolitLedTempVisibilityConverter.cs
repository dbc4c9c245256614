/*
 * Decides which LED temperature elements are shown from the CoolitLedMode value and an element
 * name passed as the parameter. An unknown name throws ArgumentException, and a name whose rule
 * does not match gives Collapsed.
 */
using System;
using System.Windows;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class CoolitLedTempVisibilityConverter : OneWayValueConverter {
        protected override object DoConvert(object value, object parameter) {
            string param = parameter.ToString();
            CoolitLedMode mode = (CoolitLedMode) value;

            // With ExternalTemp2TempNumbers, for example, Horizontal and First are Visible, while
            // Vertical, Numeric, Second and Third are Collapsed. Vertical and Numeric share one
            // rule: Integrated only.
            switch (param) {
                case "Horizontal":
                    if (mode != CoolitLedMode.Integrated) return Visibility.Visible;
                    break;
                case "Vertical":
                    if (mode == CoolitLedMode.Integrated) return Visibility.Visible;
                    break;
                case "Numeric":
                    if (mode == CoolitLedMode.Integrated) return Visibility.Visible;
                    break;
                case "First":
                    if (mode != CoolitLedMode.ExternalTemp1TempNumbers) return Visibility.Visible;
                    break;
                case "Second":
                    if (mode != CoolitLedMode.ExternalTemp1TempNumbers && mode != CoolitLedMode.ExternalTemp2TempNumbers) return Visibility.Visible;
                    break;
                case "Third":
                    if (mode == CoolitLedMode.ExternalTemp1ExternalTemp2ExternalTemp3) return Visibility.Visible;
                    break;
                default:
                    throw new ArgumentException("Invalid converter parameter");
            }

            return Visibility.Collapsed;
        }
    }
}
