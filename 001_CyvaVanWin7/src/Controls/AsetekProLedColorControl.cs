/*
 * Draws an LED's current color as one filled rectangle for an Asetek Pro sensor view model. The
 * base class's animation timer calls OnAnimationFrameReached. That method rebases the frame index
 * to the first frame seen and passes it to RenderFrame. RenderFrame asks
 * AsetekProLedColorEffectController for the color and re-renders only when it reports a change.
 * The fields isFirstFrame, drawingColor and bitmap come from the base class and carry over between
 * frames.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using NLog;

namespace CyvaVan.Win7.Controls
{
    public class AsetekProLedColorControl : LedColorControlBase
    {
        public static readonly DependencyProperty TriggerProperty =
            DependencyProperty.Register(nameof(Trigger), typeof(bool), typeof(AsetekProLedColorControl),
                new FrameworkPropertyMetadata(OnTriggerChanged));

        [Bindable(true)]
        public bool Trigger
        {
            get { return (bool)GetValue(TriggerProperty); }
            set { SetValue(TriggerProperty, value); }
        }

        /// <summary>
        /// Any change of Trigger, in either direction, makes the control redraw through the base
        /// class.
        /// </summary>
        private static void OnTriggerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            AsetekProLedColorControl thisControl = (AsetekProLedColorControl)obj;
            thisControl.InvalidateRendering();
        }

        private int startAtFrame;

        protected override void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e)
        {
            // startAtFrame follows the timer until the first frame that actually renders, so
            // animations start from relative frame 0. For example, if the first render happens at
            // FrameIndex 500, FrameIndex 523 later renders as frame 23.
            if (isFirstFrame)
            {
                this.startAtFrame = e.FrameIndex;
            }

            RenderFrame(e.FrameIndex - this.startAtFrame);
        }

        protected override void RenderFrame(int frameIndex)
        {
            try
            {
                AsetekProLedColorSensorViewModel model = DataContext as AsetekProLedColorSensorViewModel;
                Rect rect = drawingRect;
                if (Visibility == Visibility.Visible && model != null)
                {
                    if (AsetekProLedColorEffectController.NextIteration(model, frameIndex, tempFxParams, ref drawingColor, ref isFirstFrame))
                    {
                        Source = Render();
                    }

                    // This is cleared only after a render that is visible and has a model. A
                    // hidden or model-less control therefore keeps re-basing its start frame.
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
            // A zero-sized control has nothing to draw, so no bitmap is created at zero pixels.
            if (ActualWidth == 0.0 || ActualHeight == 0.0)
            {
                return null;
            }

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(new SolidColorBrush(drawingColor), null, drawingRect);
            }

            // The bitmap takes its size from the first successful render and is reused afterwards.
            // It is cleared before each redraw so no earlier color remains.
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
