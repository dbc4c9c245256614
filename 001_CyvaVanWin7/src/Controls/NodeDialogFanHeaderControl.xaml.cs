/*
 * Keeps the two fan-speed spinners from holding a value strictly between zero and a minimum, which
 * is 10 for percent and 300 for RPM. Handlers are attached on Loaded only when the dialog content
 * is a ProDeviceFanSensorViewModel, and DataContext must be a SensorDialogTabViewModel by then.
 * Inside that band, an up-step jumps to the minimum, a down-step drops to 0, and any other change
 * rounds to the nearer of the two. Both handlers share normalizeTime to undo a value of minimum
 * plus one that arrives right after such a jump.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Core.ViewModels.Sensors.Fans;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for NodeDialogFanHeaderControl.xaml
    /// </summary>
    public partial class NodeDialogFanHeaderControl
    {
        public NodeDialogFanHeaderControl()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object source, RoutedEventArgs e)
        {
            var dialogViewModel = (SensorDialogTabViewModel)DataContext;
            if (dialogViewModel.Content is ProDeviceFanSensorViewModel)
            {
                rightRpm.ValueChanged += RpmOnValueChanged;
                rightPercents.ValueChanged += this.PercentsOnValueChanged;
            }
        }

        /// <summary>
        /// Writing Value inside this handler raises ValueChanged again, but 0 and 10 lie outside
        /// the band and are not 11, so the re-entry changes nothing.
        /// </summary>
        private void PercentsOnValueChanged(object source, NumericUpDown.NumericUpDownValueChangedEventArgs e)
        {
            if (e.NewValue.HasValue)
            {
                var val = e.NewValue.Value;
                if (val > 0 && val < 10)
                {
                    if (e.SourceType == NumericUpDown.NumericUpDownValueChangedSourceType.ButtonUp)
                    {
                        normalizeTime = DateTime.Now;
                        rightPercents.Value = 10;
                    }
                    else if (e.SourceType == NumericUpDown.NumericUpDownValueChangedSourceType.ButtonDown)
                    {
                        rightPercents.Value = 0;

                    }
                    else
                    {
                        // Example: typing 4 rounds 0.4 to 0 and gives 0, while typing 5 rounds 0.5
                        // away from zero to 1 and gives 10.
                        rightPercents.Value = (int)GetNearestPoint(val, 0, 10);
                    }
                }
                // A value of 11 that arrives within 20 ms of an up-step jump to 10, with a
                // previous value present, is reset to 10. The timestamp is then cleared, so only
                // one such change is undone.
                if (val == 11)
                {
                    if (DateTime.Now.Subtract(normalizeTime).TotalMilliseconds < DEFAULT_DBL_CLICK_TIME_MS &&
                        e.OldValue.HasValue)
                    {
                        normalizeTime = DateTime.MinValue;
                        rightPercents.Value = 10;
                    }
                }
            }
        }

        private const int DEFAULT_DBL_CLICK_TIME_MS = 20;

        private DateTime normalizeTime = DateTime.MinValue;

        private void RpmOnValueChanged(object source, NumericUpDown.NumericUpDownValueChangedEventArgs e)
        {
            if (e.NewValue.HasValue)
            {
                var val = e.NewValue.Value;
                if (val > 0 && val < 300)
                {
                    if (e.SourceType == NumericUpDown.NumericUpDownValueChangedSourceType.ButtonUp)
                    {
                        normalizeTime = DateTime.Now;
                        rightRpm.Value = 300;
                    }
                    else if (e.SourceType == NumericUpDown.NumericUpDownValueChangedSourceType.ButtonDown)
                    {
                        rightRpm.Value = 0;
                        
                    }
                    else
                    {
                        // Example: 149 / 300 ≈ 0.497 rounds to 0 and gives 0, while 150 / 300 =
                        // 0.5 rounds to 1 and gives 300.
                        rightRpm.Value = (int)GetNearestPoint(val, 0, 300);
                    }
                }
                if (val == 301)
                {
                    if (DateTime.Now.Subtract(normalizeTime).TotalMilliseconds < DEFAULT_DBL_CLICK_TIME_MS && e.OldValue.HasValue)
                    {
                        normalizeTime = DateTime.MinValue;
                        rightRpm.Value = 300;
                    }
                }
            }
        }

        /// <summary>
        /// The result is a multiple of the interval counted from zero, not from lowerPoint; both
        /// callers pass 0 as lowerPoint, so the two agree.
        /// </summary>
        private double GetNearestPoint(double value, double lowerPoint, double higherPoint)
        {
            double interval = higherPoint - lowerPoint;

            return Math.Round(value / interval, MidpointRounding.AwayFromZero)*interval;
        }
    }
}
