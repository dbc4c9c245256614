/*
 * Shows a DRAM module's RGB LED as a padded rectangle whose color is advanced on each tick of the
 * shared LedColorAnimationController. LedMode, Padding and a rising Trigger restart the frame
 * subscription through InvalidateRendering, but only while the control is loaded. ActualColor
 * changes store a fade from the previous to the new color, stamped with the controller's current
 * frame. Every tick is converted to a frame count relative to startAtFrame and handed to
 * DramLedRgbColorEffectController.NextIteration, which writes the next color by ref and reports
 * whether the image must be redrawn. Unloading unsubscribes, and resizing drops the cached bitmap
 * and rebuilds the drawing rectangle.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.Controls {
    public class DramLedRgbColorViewControl : Image {

        /// <summary>
        /// Padding-inset rectangle inside the control's actual size that receives the fill.
        /// </summary>
        private Rect drawingRect;

        /// <summary>
        /// Reused render target whose pixel size equals the control's size at the time it was made;
        /// set to null on resize.
        /// </summary>
        private RenderTargetBitmap bitmap;

        /// <summary>
        /// Current fill color; the effect controller updates it through a ref parameter, and a
        /// resize puts it back to off gray.
        /// </summary>
        private Color drawingColor = LedExtensions.DEFAULT_OFF_COLOR;

        /// <summary>
        /// Fade description built from the last ActualColor change: start color, end color and the
        /// controller frame when it changed.
        /// </summary>
        private LedColorTempControlledEffectParameters tempFxParams;

        private readonly ILog logger;

        /// <summary>
        /// True right after RunAnimation; the first tick then uses its own frame number as
        /// startAtFrame.
        /// </summary>
        private bool isFirstFrame;
        /// <summary>
        /// Global frame number subtracted from each tick's frame to get this control's frame.
        /// </summary>
        private int startAtFrame;

        public DramLedRgbColorViewControl() {
            this.logger = this.CreateLogger();
            try {
                this.SnapsToDevicePixels = true;
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);

                this.Loaded += this.OnLoaded;
                this.Unloaded += this.OnUnloaded;
                this.SizeChanged += this.OnSizeChanged;
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        public static readonly DependencyProperty LedModeProperty =
            DependencyProperty.Register(nameof(LedMode), typeof(DramLedRgbMode),
                typeof(DramLedRgbColorViewControl), new FrameworkPropertyMetadata(OnLedModeChanged));

        [Bindable(true)]
        public DramLedRgbMode LedMode {
            get => (DramLedRgbMode)this.GetValue(DramLedRgbColorViewControl.LedModeProperty);
            set => this.SetValue(DramLedRgbColorViewControl.LedModeProperty, value);
        }

        private static void OnLedModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            DramLedRgbColorViewControl led = (DramLedRgbColorViewControl)obj;
            // The new mode is not read here; the change only restarts the animation.
            led.InvalidateRendering();
        }

        public static readonly DependencyProperty ActualColorProperty =
            DependencyProperty.Register(nameof(ActualColor), typeof(RgbColor),
                typeof(DramLedRgbColorViewControl), new FrameworkPropertyMetadata(LedExtensions.DEFAULT_OFF_RGB_COLOR, OnActualColorChanged));

        [Bindable(true)]
        public RgbColor ActualColor {
            get => (RgbColor)this.GetValue(DramLedRgbColorViewControl.ActualColorProperty);
            set => this.SetValue(DramLedRgbColorViewControl.ActualColorProperty, value);
        }

        private static void OnActualColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            // A change whose values are not both RgbColor is ignored.
            if (args.OldValue is RgbColor && args.NewValue is RgbColor) {
                RgbColor oldValue = (RgbColor)args.OldValue;
                RgbColor newValue = (RgbColor)args.NewValue;
                // A change away from the off gray is treated as having no previous color, so no
                // fade from gray is shown.
                if (Equals(oldValue, LedExtensions.DEFAULT_OFF_RGB_COLOR)) {
                    oldValue = newValue;
                }
                DramLedRgbColorViewControl led = (DramLedRgbColorViewControl)obj;
                led.UpdateActualColor(oldValue, newValue);
            }
        }

        private void UpdateActualColor(RgbColor oldValue, RgbColor newValue) {
            // An empty new color becomes off gray; an empty old color then equals the new one,
            // which means the fade has nothing to change.
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;
            // Stamped with the controller's global frame index, unlike the relative index used
            // when rendering.
            this.tempFxParams = new() {
                StartFrameIndex = LedColorAnimationController.Instance.FrameIndex,
                StartColor = oldValue,
                EndColor = newValue
            };
        }

        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register(nameof(Padding), typeof(Thickness),
                typeof(DramLedRgbColorViewControl), new FrameworkPropertyMetadata(OnPaddingChanged));

        [Bindable(true)]
        public Thickness Padding {
            get => (Thickness)this.GetValue(DramLedRgbColorViewControl.PaddingProperty);
            set => this.SetValue(DramLedRgbColorViewControl.PaddingProperty, value);
        }

        private static void OnPaddingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            DramLedRgbColorViewControl led = (DramLedRgbColorViewControl)obj;
            // Rebuilt first so frames drawn after the restart use the new insets.
            led.InitDrawingRect();
            led.InvalidateRendering();
        }

        public static readonly DependencyProperty TriggerProperty =
            DependencyProperty.Register(nameof(Trigger), typeof(bool),
                typeof(DramLedRgbColorViewControl), new FrameworkPropertyMetadata(OnTriggerChanged));

        [Bindable(true)]
        public bool Trigger {
            get => (bool)this.GetValue(DramLedRgbColorViewControl.TriggerProperty);
            set => this.SetValue(DramLedRgbColorViewControl.TriggerProperty, value);
        }

        private static async void OnTriggerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            // Only a false-to-true transition counts.
            if (args.NewValue != null && (bool)args.NewValue &&
                args.OldValue != null && !(bool)args.OldValue) {
                DramLedRgbColorViewControl led = (DramLedRgbColorViewControl)obj;
                // Waits 400 ms without blocking, then restarts the animation if the control is
                // still loaded.
                await Task.Delay(TimeSpan.FromMilliseconds(400));
                led.InvalidateRendering();
            }
        }

        public void OnLoaded(object sender, RoutedEventArgs args) {
            try {
                // Renders the current global frame right away; a visible control leaves
                // isFirstFrame false afterwards.
                this.InvalidateRendering();
                this.RenderFrame(LedColorAnimationController.Instance.FrameIndex);
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        public void OnUnloaded(object sender, RoutedEventArgs args) {
            try {
                this.StopAnimation();
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        public void OnSizeChanged(object sender, RoutedEventArgs args) {
            try {
                // The old bitmap cannot change size, so it is cleared and discarded for Render to
                // recreate.
                if (this.bitmap != null) {
                    bitmap.Clear();
                    this.bitmap = null;
                }
                // Shows off gray until NextIteration supplies a new color.
                this.drawingColor = LedExtensions.DEFAULT_OFF_COLOR;
                this.InitDrawingRect();
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        protected override Size MeasureOverride(Size availableSize) {
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize) {
            // Uses the whole arranged size rather than a size computed from the image source.
            return finalSize;
        }

        private void InvalidateRendering() {
            try {
                // Does nothing before Loaded; OnLoaded triggers the same path.
                if (this.IsLoaded) {
                    this.RunAnimation();
                }
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        private void RunAnimation() {
            // Makes the next tick become frame zero.
            this.isFirstFrame = true;
            LedColorAnimationController led = LedColorAnimationController.Instance;
            // The shared controller adds a handler only once.
            led.AnimationFrameReached += this.OnAnimationFrameReached;
            led.RunAnimation();
        }

        private void StopAnimation() {
            LedColorAnimationController led = LedColorAnimationController.Instance;
            led.AnimationFrameReached -= this.OnAnimationFrameReached;
            led.StopAnimation();
        }

        private void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e) {
            if (this.isFirstFrame) {
                this.startAtFrame = e.FrameIndex;
            } else {
                // With a DialogTimestamp, frames count tenths of a second since it: 900 ms elapsed
                // gives 900 / 100 = 9, so frame 9 is drawn.
                if (this.DataContext is DramBaseLedColorSensorViewModel viewModel &&
                    viewModel.DialogTimestamp != default) {
                    this.startAtFrame = e.FrameIndex - (int)DateTime.Now.Subtract(viewModel.DialogTimestamp).TotalMilliseconds / 100;
                }
            }
            long frame = e.FrameIndex - this.startAtFrame;
            // For example -3 becomes 2147483644, keeping the index non-negative.
            if (frame < 0) {
                frame = frame + ((long)int.MaxValue);
            }
            this.RenderFrame((int)frame);
        }

        private void RenderFrame(int frameIndex) {
            try {
                // Skipped while hidden or when the DataContext is not a
                // DramLedRgbColorSensorViewModel.
                if (this.Visibility == Visibility.Visible &&
                    this.DataContext is DramLedRgbColorSensorViewModel viewModel) {
                    // Redraws only when the effect controller reports a change.
                    if (DramLedRgbColorEffectController.NextIteration(viewModel, frameIndex, this.tempFxParams, ref this.drawingColor, ref this.isFirstFrame)) {
                        this.Source = this.Render();
                    }
                    // Later ticks reach NextIteration with false.
                    this.isFirstFrame = false;
                }
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        private ImageSource Render() {
            // Gives a null Source while the control has no size.
            if (this.ActualWidth == 0 || this.ActualHeight == 0) {
                return null;
            }

            DrawingVisual drawingVisual = new();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
                // The rectangle is the only drawing; the cleared bitmap is transparent around it.
                drawingContext.DrawRectangle(new SolidColorBrush(this.drawingColor), null, this.drawingRect);
            }
            if (this.bitmap == null) {
                // 96 DPI maps one unit to one pixel; fractional sizes are truncated.
                this.bitmap = new((int)this.ActualWidth, (int)this.ActualHeight, 96, 96, PixelFormats.Default);
            } else {
                this.bitmap.Clear();
            }
            this.bitmap.Render(drawingVisual);
            return this.bitmap;
        }

        private void InitDrawingRect() {
            // Keeps the old rectangle until layout gives a size.
            if (this.ActualWidth == 0 || this.ActualHeight == 0) {
                return;
            }
            // Width and height are the actual size minus both side insets, e.g. 30 x 10 with
            // padding 1 gives Rect(1, 1, 28, 8).
            this.drawingRect = new Rect(
                this.Padding.Left,
                this.Padding.Top,
                this.ActualWidth - this.Padding.Left - this.Padding.Right,
                this.ActualHeight - this.Padding.Top - this.Padding.Bottom);
        }
    }
}
