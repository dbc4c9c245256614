/*
 * Draws a WPF Image filled with one LED color and redraws it on frames raised by the shared
 * LedColorAnimationController. The base class handles the control's lifetime: loading subscribes
 * to the controller's frame event and renders at once, unloading unsubscribes and stops it, and
 * size or Padding changes rebuild the drawing rectangle. On each frame, RenderFrame in the Asetek
 * subclass asks AsetekLedColorEffectController for the current color. It repaints a reused
 * RenderTargetBitmap only when that color changed or the frame is the first one after a restart.
 * Changes to ActualColor record the start color, end color and starting frame index in
 * tempFxParams.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Core;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls.Helpers;
using Color = System.Windows.Media.Color;

namespace CyvaVan.Win7.Controls
{
    public abstract class LedColorControlBase : System.Windows.Controls.Image
    {
        /// <summary>
        /// Defaults to the "off" color, so the first real color assigned arrives with the off color
        /// as its old value.
        /// </summary>
        public static readonly DependencyProperty ActualColorProperty =
            DependencyProperty.Register(
                "ActualColor",
                typeof(Common.Shared.Settings.RgbColor),
                typeof(LedColorControlBase),
                new FrameworkPropertyMetadata(LedExtensions.DEFAULT_OFF_RGB_COLOR,
                    OnActualColorChanged));

        /// <summary>
        /// Area inside Padding that gets filled. It stays at its previous value (initially empty)
        /// until the control has a non-zero size.
        /// </summary>
        protected Rect drawingRect;

        /// <summary>
        /// Reused across frames and only recreated after a size change, since its pixel size is
        /// fixed when it is built.
        /// </summary>
        protected RenderTargetBitmap bitmap;

        protected LedColorTempControlledEffectParameters tempFxParams;

        /// <summary>
        /// Last color drawn. It is compared against the next computed color to decide whether a
        /// repaint is needed.
        /// </summary>
        protected Color drawingColor = LedExtensions.DEFAULT_OFF_COLOR;

        protected readonly ILog logger;

        /// <summary>
        /// Forces one repaint right after the animation is (re)started, even if the color has not
        /// changed.
        /// </summary>
        protected bool isFirstFrame;

        [System.ComponentModel.Bindable(true)]
        public Common.Shared.Settings.RgbColor ActualColor
        {
            get => (Common.Shared.Settings.RgbColor)GetValue(ActualColorProperty);
            set => SetValue(ActualColorProperty, value);
        }

        private static void OnActualColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (args.OldValue is Common.Shared.Settings.RgbColor oldRgb &&
                args.NewValue is Common.Shared.Settings.RgbColor newRgb)
            {
                // Coming from the off default means there is nothing to fade from, so the start
                // color is set equal to the target. A first assignment of red therefore produces
                // red to red rather than off to red.
                if (oldRgb.Equals(LedExtensions.DEFAULT_OFF_RGB_COLOR))
                {
                    oldRgb = newRgb;
                }

                ((LedColorControlBase)obj).UpdateActualColor(oldRgb, newRgb);
            }
        }

        private void UpdateActualColor(
            Common.Shared.Settings.RgbColor oldValue,
            Common.Shared.Settings.RgbColor newValue)
        {
            // An empty target becomes the off color, and an empty start falls back to the target.
            // This means no empty color ever reaches the effect parameters.
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;

            // Records the current frame index as the start of the transition, so later frames can
            // be measured relative to it.
            this.tempFxParams = new LedColorTempControlledEffectParameters
            {
                StartFrameIndex = LedColorAnimationController.Instance.FrameIndex,
                StartColor = oldValue,
                EndColor = newValue
            };
        }

        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register(
                nameof(Padding),
                typeof(Thickness),
                typeof(LedColorControlBase),
                new FrameworkPropertyMetadata(OnPaddingChanged));

        [System.ComponentModel.Bindable(true)]
        public Thickness Padding
        {
            get => (Thickness)this.GetValue(PaddingProperty);
            set => this.SetValue(PaddingProperty, value);
        }

        private static void OnPaddingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // A padding change alters the fill area, so the rectangle is rebuilt and rendering
            // restarted. InvalidateRendering does nothing until the control is loaded.
            var ledStripControl = (LedColorControlBase)obj;

            ledStripControl.InitDrawingRect();
            ledStripControl.InvalidateRendering();
        }

        public LedColorControlBase()
        {
            this.logger = this.CreateLogger();

            try
            {
                // Aliased edges and pixel snapping keep the solid rectangle's borders crisp
                // instead of blended.
                this.SnapsToDevicePixels = true;
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);

                this.Loaded += this.OnLoaded;
                this.Unloaded += this.OnUnloaded;
                this.SizeChanged += this.OnSizeChanged;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        public void OnLoaded(object sender, RoutedEventArgs args)
        {
            try
            {
                // Subscribes to frame events and then renders the current frame immediately, so
                // the color appears without waiting for the next tick.
                this.InvalidateRendering();
                this.RenderFrame(LedColorAnimationController.Instance.FrameIndex);
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        public void OnUnloaded(object sender, RoutedEventArgs args)
        {
            try
            {
                this.StopAnimation();
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        public void OnSizeChanged(object sender, RoutedEventArgs args)
        {
            try
            {
                if (this.bitmap != null) // Recreate bitmap to accept new parent size
                {
                    this.bitmap.Clear();
                    this.bitmap = null;
                }

                // Invalidate current drawing state to make LedStrip redraw an image
                this.drawingColor = LedExtensions.DEFAULT_OFF_COLOR;
                InitDrawingRect();
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Takes the whole size offered by the parent rather than the image's natural size.
            return finalSize;
        }

        protected abstract void RenderFrame(int frameIndex);

        protected void InvalidateRendering()
        {
            try
            {
                if (this.IsLoaded)
                {
                    this.RunAnimation();
                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        private void RunAnimation()
        {
            // Set before subscribing, so the first frame delivered after a restart always paints.
            this.isFirstFrame = true;

            LedColorAnimationController animation = LedColorAnimationController.Instance;

            animation.AnimationFrameReached += this.OnAnimationFrameReached;
            animation.RunAnimation();
        }

        private void StopAnimation()
        {
            LedColorAnimationController animation = LedColorAnimationController.Instance;

            animation.AnimationFrameReached -= this.OnAnimationFrameReached;
            animation.StopAnimation();
        }

        protected virtual void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e)
        {
            this.RenderFrame(e.FrameIndex);
        }

        protected void InitDrawingRect()
        {
            // Skipped while the control has no layout size. Example: at 100×20 with padding 2 on
            // every side, the rectangle becomes (2, 2, 96, 16).
            if (this.ActualWidth == 0 || this.ActualHeight == 0)
            {
                return;
            }

            this.drawingRect = new Rect(
                this.Padding.Left,
                this.Padding.Top,
                this.ActualWidth - this.Padding.Left - this.Padding.Right,
                this.ActualHeight - this.Padding.Top - this.Padding.Bottom);
        }
    }

    public class AsetekLedColorControl : LedColorControlBase
    {
        protected override void RenderFrame(int frameIndex)
        {
            try
            {
                var viewModel = this.DataContext as AsetekLedColorSensorViewModel;

                // Returning here leaves isFirstFrame untouched, so the first frame after the
                // control becomes visible with a valid view model still forces a paint.
                if (this.Visibility != Visibility.Visible || viewModel is null)
                {
                    return;
                }

                if (AsetekLedColorEffectController.NextIteration(
                    viewModel,
                    frameIndex,
                    this.tempFxParams,
                    ref this.drawingColor,
                    ref this.isFirstFrame))
                {
                    this.Source = this.Render();
                }

                // Cleared after each completed attempt, so from now on only actual color changes
                // cause a repaint.
                this.isFirstFrame = false;
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        private ImageSource Render()
        {
            // Before layout, null is returned and assigned as Source, so nothing is shown.
            if (this.ActualWidth == 0 || this.ActualHeight == 0)
            {
                return null;
            }

            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(new SolidColorBrush(this.drawingColor), null, this.drawingRect);
            }

            if (this.bitmap is null)
            {
                // At 96 DPI one bitmap pixel maps to one device-independent unit. The size is
                // truncated, so 100.7 becomes 100.
                this.bitmap = new RenderTargetBitmap(
                    (int)this.ActualWidth,
                    (int)this.ActualHeight,
                    96,
                    96,
                    PixelFormats.Default);
            }
            else
            {
                // Clearing first keeps the previous frame's pixels from showing through the new
                // rectangle.
                this.bitmap.Clear();
            }

            this.bitmap.Render(drawingVisual);

            return this.bitmap;
        }
    }
}
