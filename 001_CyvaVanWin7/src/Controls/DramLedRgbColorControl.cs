/*
 * Draws the current color of a DRAM RGB LED as a filled rectangle, driven by the base class's
 * animation frames and DramLedRgbColorEffectController. Frame indices are rebased so the animation
 * starts at 0. When the view model carries a DialogTimestamp, they are rebased instead so the
 * phase follows clock time since that timestamp. RenderFrame redraws only when the effect
 * controller reports a changed color or on the first frame. A LedMode change redraws at once,
 * while a Trigger switch to true redraws after a short delay.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using NLog;
using LedEffectController = CyvaVan.Win7.Controls.DramLedRgbColorEffectController;

namespace CyvaVan.Win7.Controls
{
    public class DramLedRgbColorControl : LedColorControlBase
    {
        public static readonly DependencyProperty LedModeProperty =
            DependencyProperty.Register(nameof(LedMode), typeof(DramLedRgbMode), typeof(DramLedRgbColorControl),
                new FrameworkPropertyMetadata(OnLedModeChanged));

        [Bindable(true)]
        public DramLedRgbMode LedMode
        {
            get { return (DramLedRgbMode)GetValue(LedModeProperty); }
            set { SetValue(LedModeProperty, value); }
        }

        /// <summary>
        /// A new mode can change the color at once, so the control redraws without waiting for a
        /// frame to report a change.
        /// </summary>
        private static void OnLedModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            DramLedRgbColorControl thisControl = (DramLedRgbColorControl)obj;
            thisControl.InvalidateRendering(); 
        }

        public static readonly DependencyProperty TriggerProperty =
            DependencyProperty.Register(nameof(Trigger), typeof(bool), typeof(DramLedRgbColorControl),
                new FrameworkPropertyMetadata(OnTriggerChanged));

        [Bindable(true)]
        public bool Trigger
        {
            get { return (bool)GetValue(TriggerProperty); }
            set { SetValue(TriggerProperty, value); }
        }

        private static async void OnTriggerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Only a false-to-true transition counts; setting Trigger back to false does nothing.
            if (args.NewValue != null && (bool)args.NewValue && args.OldValue != null && (bool)args.OldValue == false)
            {
                DramLedRgbColorControl thisControl = (DramLedRgbColorControl)obj;
                // The await resumes on the calling context, so InvalidateRendering runs about 400
                // ms after the transition.
                await Task.Delay(400);
                thisControl.InvalidateRendering();
            }
        }

        private int startAtFrame;

        protected override void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e)
        {
            if (isFirstFrame)
            {
                this.startAtFrame = e.FrameIndex;
            }
            else
            {
                // After the first frame, a set DialogTimestamp re-bases every frame so the
                // relative index equals tenths of a second elapsed. The cast binds before the
                // division, so 2,350 ms gives 2350 / 100 = 23 frames.
                if (this.DataContext is DramBaseLedColorSensorViewModel model)
                {
                    if (model.DialogTimestamp != DateTime.MinValue)
                    {
                        this.startAtFrame = e.FrameIndex - (int)DateTime.Now.Subtract(model.DialogTimestamp).TotalMilliseconds / 100;
                    }
                }
            }

            // This local shadows the field and is a long. A negative difference, which happens
            // once FrameIndex has wrapped below the recorded start, is moved back into range by
            // adding int.MaxValue.
            long startAtFrame = (e.FrameIndex - this.startAtFrame);
            if (startAtFrame < 0)
            {
                startAtFrame += int.MaxValue; // frameIndex cycle
            }

            RenderFrame((int)startAtFrame);
        }

        protected override void RenderFrame(int frameIndex)
        {
            try
            {                
                Rect rect = drawingRect;
                // RenderFrame needs the RGB view model, whereas the timestamp lookup above accepts
                // the broader DramBaseLedColorSensorViewModel.
                if (Visibility == Visibility.Visible && DataContext is DramLedRgbColorSensorViewModel viewModel)
                {
                    if (LedEffectController.NextIteration(viewModel, frameIndex, tempFxParams, ref drawingColor, ref isFirstFrame))
                    {
                        Source = Render();
                    }

                    // This is cleared only after a visible render with an RGB view model; until
                    // then each frame re-bases startAtFrame.
                    isFirstFrame = false;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private ImageSource Render()
        {
            if (ActualWidth == 0.0 || ActualHeight == 0.0)
            {
                return null;
            }

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(new SolidColorBrush(drawingColor), null, drawingRect);
            }

            // The bitmap is sized on first use and then reused, cleared before each redraw.
            if (bitmap == null)
            {
                bitmap = new RenderTargetBitmap((int)ActualWidth, (int)ActualHeight, 96, 96, PixelFormats.Default);
            }
            else
            {
                bitmap.Clear();
            }

            bitmap.Render(drawingVisual);
            return bitmap;
        }
    }
}
