/*
 * Renders one LED strip or fan preview into a cached bitmap that becomes the control's image
 * Source. On each RenderFrame call it either fills the colors from DirectColors or asks
 * LedStripEffectController for the next effect iteration, then redraws. Drawing puts down a
 * background rectangle and, when the colors buffer matches LedCount, picks a routine from the
 * group's type and the parent's LED strip mode. Fan routines layer a foreground image, an optional
 * opacity mask, and solid or segmented circular backlights. GetBrush wraps each index into range
 * and dims the colors by Brightness.
 */
using System;
using System.Windows.Media;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels;
using CyvaVan.Win7.Controls.Helpers;
using System.Windows;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Win7.Controls.Led.Colors;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Win7.Utils;
using NLog;
using System.Windows.Media.Imaging;
using System.Linq;

namespace CyvaVan.Win7.Controls
{
    public class LedStripControl : LedStripControlBase
    {
        #region methods

        /// <summary>
        /// Nothing is drawn unless a strip is bound and the control is visible. Direct colors are
        /// used only while animation is enabled, the control is not static and no alert state is
        /// on. Otherwise the effect controller fills colors and its true result triggers a redraw.
        /// IsFirstFrame is cleared after every attempt, and exceptions are logged so one failing
        /// frame does not stop later calls.
        /// </summary>
        protected override void RenderFrame(int frameIndex)
        {
            try
            {
                if (LedStrip != null && Visibility == Visibility.Visible)
                {
                    if (RenderingMode == LedViewControlRenderingMode.Direct && DirectColors != null && LedStrip.IsAnimationEnabled && !IsStatic && !LedStrip.IsAlertStateEnabled)
                    {

                        // Colors are filled first, then boosted for the dialog brightness level,
                        // then overlaid with the off color; this order is kept.
                        LedExtensions.Colorize(colors, DirectColors.ToArray());
                        this.EnhanceBrightness(colors, LedStrip.ParentViewModel.DialogBrightness);
                        LedExtensions.Overlay(colors, LedExtensions.DEFAULT_OFF_COLOR);

                        this.Source = this.Render();
                    }
                    else if (LedStripEffectController.NextIteration(LedStrip, frameIndex, colors, tempFxParams, ref this.IsFirstFrame, IsStatic))
                    {
                        this.Source = this.Render();
                    }

                    this.IsFirstFrame = false;

                }
            }
            catch (Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns null while the control has no size, because RenderTargetBitmap needs positive
        /// pixel dimensions. The bitmap is made once at 96 DPI, which is one pixel per
        /// device-independent unit, at the size seen on the first successful render. After that it
        /// is cleared and reused, so every frame returns the same object.
        /// </summary>
        private ImageSource Render()
        {
            if (this.ActualWidth == 0 || this.ActualHeight == 0)
            {
                return null;
            }

            DrawingVisual visual = new DrawingVisual();

            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                this.Render(drawingContext);
            }

            if (this.bitmap == null)
            {
                this.bitmap = new RenderTargetBitmap((int)this.ActualWidth, (int)this.ActualHeight, 96, 96, PixelFormats.Default);
            }
            else
            {
                this.bitmap.Clear();
            }

            this.bitmap.Render(visual);

            return this.bitmap;
        }

        /// <summary>
        /// The background is always drawn first. LEDs are drawn only when colors.Length equals a
        /// positive LedCount. Jotun and Crystal groups become one filled box whatever the mode, and
        /// any mode not listed falls through to the HD fan drawing.
        /// </summary>
        private void Render(DrawingContext drawingContext)
        {
            this.RenderBackground(drawingContext);
            if (this.LedCount > 0 && this.colors != null && this.colors.Length == this.LedCount)
            {
                LedStripMode ledStripMode = this.GetLedStripMode(this.LedStrip);

                if (this.LedStrip is JotunLedStripGroupViewModel || this.LedStrip is CrystalLedStripGroupViewModel)
                {
                    this.DrawSingleLed(drawingContext);
                }
                else if (ledStripMode == LedStripMode.LedMxH || ledStripMode == LedStripMode.LedMxV)
                {
                    // Render has already ensured LedCount > 0, so the second branch covers the
                    // one-LED case, which fills the box instead of drawing a single dot.
                    if (this.LedCount > 1)
                    {
                        this.DrawLedStrip(drawingContext);
                    }
                    else if (this.LedCount == 1)
                    {
                        this.DrawSingleLed(drawingContext);
                    }
                }
                else if (ledStripMode == LedStripMode.AirflowFan)
                {
                    this.DrawAirflowFan(drawingContext);
                }
                else if (ledStripMode == LedStripMode.SPFan)
                {
                    // SP fans collapse to a solid box when the control is static, or when a
                    // configure tile shows a strip placed at the Tile location.
                    if (IsStatic || (IsConfigureTile && LedStrip.Position.Location == ConfigurationTabSensorLocation.Tile))
                    {
                        this.DrawSingleLed(drawingContext);
                    }
                    else
                    {
                        this.DrawSPFan(drawingContext);
                    }
                }
                else if (ledStripMode == LedStripMode.LLFan)
                {
                    this.DrawLLFan(drawingContext);
                }
                else if (ledStripMode == LedStripMode.MLFan)
                {
                    this.DrawMLFan(drawingContext);
                }
                else if (ledStripMode == LedStripMode.LedSPECLED)
                {
                    this.DrawSpecOmegaLedStrip(drawingContext);
                }
                else
                {
                    this.DrawHDFan(drawingContext);
                }
            }
        }

        private void DrawLedStrip(DrawingContext drawingContext)
        {
            if (this.Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                this.DrawLedStripHorizontal(drawingContext);
            }
            else
            {
                this.DrawLedStripVertical(drawingContext);
            }
        }

        private void DrawLedStripHorizontal(DrawingContext drawingContext)
        {
            // Width is split into LedCount + 1 equal gaps, with LEDs centered on the inner gap
            // boundaries. For example, width 100 with 4 LEDs gives spare 20 and centers at 20, 40,
            // 60 and 80 plus left padding, all at half height plus top padding.
            double spare = this.ActualWidth / (this.LedCount + 1);
            double x = spare + this.Padding.Left;
            double y = (this.ActualHeight / 2) + this.Padding.Top;
            double r = this.LedSize / 2;
            for (int i = 0; i < this.LedCount; i++)
            {
                drawingContext.DrawEllipse(this.GetBrush(colors, i), null, new Point(x, y), r, r);
                x += spare;
            }
        }

        private void DrawLedStripVertical(DrawingContext drawingContext)
        {
            double spare = this.ActualHeight / (this.LedCount + 1);
            double y = spare + this.Padding.Top;
            double x = (this.ActualWidth / 2) + this.Padding.Left;

            double r = this.LedSize / 2;
            // Uses the same spacing along the height, but iterates from the last LED down so index
            // 0 ends up at the bottom.
            for (int i = this.LedCount - 1; i >= 0; i--)
            {
                drawingContext.DrawEllipse(this.GetBrush(colors, i), null, new Point(x, y), r, r);
                y += spare;
            }
        }

        private void DrawSingleLed(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(this.GetBrush(colors, 0), null, this.GetBoundingBox());
        }

        private void DrawSPFan(DrawingContext drawingContext)
        {
            // Outside configure tiles, a disc of the off color covering 90% of the box goes under
            // the fan image; a 17% disc in LED 0's color is then drawn on top of it.
            if (!this.IsConfigureTile)
            {
                this.DrawFanSolidBacklight(drawingContext, new SolidColorBrush(LedExtensions.DEFAULT_OFF_COLOR), 0.90f);
            }

            this.DrawFanForeground(drawingContext);
            this.DrawFanSolidBacklight(drawingContext, this.GetBrush(colors, 0), 0.17f);
        }

        private void DrawHDFan(DrawingContext drawingContext)
        {
            this.DrawFanForeground(drawingContext);
            // The pushed opacity mask is never popped, so it stays in effect for the backlight
            // drawn next in this context. Single-color modes get one 90% disc, and other modes get
            // one arc per LED.
            this.ApplyOpacityMask(drawingContext);

            if (this.IsSingleColorWithinFrameEffect())
            {
                this.DrawFanSolidBacklight(drawingContext, this.GetBrush(colors, 0), 0.9f);
            }
            else
            {
                this.DrawFanCircularBacklight(drawingContext, colors, 0.9f);
            }
        }

        private void DrawAirflowFan(DrawingContext drawingContext)
        {
            this.DrawFanForeground(drawingContext);
            this.ApplyOpacityMask(drawingContext);

            if (this.IsSingleColorWithinFrameEffect())
            {
                this.DrawFanSolidBacklight(drawingContext, this.GetBrush(colors, 0), 0.9f);
            }
            else
            {
                // Differs from the HD fan only in its 1.10 ring scale, so the radius reaches past
                // the edges of the bounding box.
                this.DrawFanCircularBacklight(drawingContext, colors, 1.10f);
            }
        }

        private void DrawLLFan(DrawingContext drawingContext)
        {
            this.DrawFanForeground(drawingContext);
            this.ApplyOpacityMask(drawingContext);

            // The first 4 colors feed the outer fan ring and the next 12 the inner one. colors
            // must therefore hold at least 16 entries; otherwise Array.Copy throws and RenderFrame
            // logs the error.
            Color[] fanColors = new Color[4];
            Color[] internalColors = new Color[12];

            Array.Copy(colors, 0, fanColors, 0, fanColors.Length);
            Array.Copy(colors, fanColors.Length, internalColors, 0, internalColors.Length);

            if (this.IsSingleColorWithinFrameEffect())
            {
                this.DrawFanSolidBacklight(drawingContext, new SolidColorBrush(internalColors[0]), 0.9f);
                this.DrawFanSolidBacklight(drawingContext, new SolidColorBrush(fanColors[0]), 0.17f);
            }
            else
            {
                // The 12 inner colors form a 90% ring of 30° segments rotated by 45°. The 4 fan
                // colors are then laid on top as a 25% ring of 90° segments rotated by -45°.
                this.DrawFanCircularBacklight(drawingContext, internalColors, 0.9f, 45f);
                this.DrawFanCircularBacklight(drawingContext, fanColors, 0.25f, -45f);
            }
        }

        private void DrawMLFan(DrawingContext drawingContext)
        {
            this.DrawFanForeground(drawingContext);
            this.ApplyOpacityMask(drawingContext);

            if (this.IsSingleColorWithinFrameEffect())
            {
                this.DrawFanSolidBacklight(drawingContext, this.GetBrush(colors, 0), 0.17f);
            }
            else
            {
                // Draws only the small ring that LL fans draw on top, using every entry of colors.
                this.DrawFanCircularBacklight(drawingContext, colors, 0.25f, -45f);
            }
        }

        private void DrawSpecOmegaLedStrip(DrawingContext drawingContext)
        {
            if (this.IsSingleColorWithinFrameEffect())
            {
                this.DrawSingleLed(drawingContext);
            }
            else
            {
                this.DrawSpecOmegaLed(drawingContext);
            }
        }

        private void DrawSpecOmegaLed(DrawingContext drawingContext)
        {
            // One unit is removed from the width, and each rectangle is one unit wider than its
            // step, so neighbors overlap and no seams show. For example, width 101 with no padding
            // or margin and 4 LEDs gives a step of 25, with 26-wide rectangles at 0, 25, 50 and
            // 75.
            double itemWidth = this.ActualWidth - 1 - this.Padding.Left - this.Padding.Right - this.ColorMargin * 2;
            double colorWidth = itemWidth / this.LedCount;
            double itemHeight = this.ActualHeight - this.Padding.Top - this.Padding.Bottom - this.ColorMargin * 2;

            double x = this.Padding.Left + this.ColorMargin;
            double y = this.Padding.Top + this.ColorMargin;
            for (int i = 0; i < this.LedCount; i++)
            {
                Rect colorArea = new Rect(x, y, colorWidth + 1, itemHeight);
                drawingContext.DrawRectangle(this.GetBrush(colors, i), null, colorArea);
                x += colorWidth;
            }
        }

        private void ApplyOpacityMask(DrawingContext drawingContext)
        {
            // HD and Airflow fans share one mask and LL and ML fans another; other modes push
            // nothing. The transparent-pen rectangle adds nothing visible. The mask is left
            // pushed, so it shapes every later draw in this context. FindResource throws if the
            // key is missing, and a resource of another type gives a null mask.
            string resourceKey = string.Empty;
            var ledStripMode = this.GetLedStripMode(this.LedStrip);
            if (ledStripMode == LedStripMode.HDFan || ledStripMode == LedStripMode.AirflowFan)
            {
                resourceKey = "IconHDFanMaskOpacity";
            }
            else if (ledStripMode == LedStripMode.LLFan || ledStripMode == LedStripMode.MLFan)
            {
                resourceKey = "IconLLFanMaskOpacity";
            }

            if (!string.IsNullOrEmpty(resourceKey))
            {
                DrawingBrush drawingBrush = this.FindResource(resourceKey) as DrawingBrush;
                drawingContext.PushOpacityMask(drawingBrush);
                drawingContext.DrawRectangle(
                    null,
                    new Pen(Brushes.Transparent, 1),
                    this.GetBoundingBox());
            }
        }

        private void DrawFanCircularBacklight(DrawingContext drawingContext, Color[] colors, float scale, float angleOffset = 0)
        {
            // The full circle is split evenly into one segment per color, starting at angleOffset.
            // Each call gets offset - 1 and angle + 2 so neighboring segments overlap. For
            // example, 12 colors step by 30° and each segment covers 32°. The radius comes from
            // the box width alone.
            Rect boundingBox = this.GetBoundingBox();
            Point center = new Point((boundingBox.Width / 2) + boundingBox.Left, (boundingBox.Height / 2) + boundingBox.Top);
            double radius = (boundingBox.Width * scale) / 2;

            double angle = 360f / colors.Length;
            double offset = angleOffset;
            for (int i = 0; i < colors.Length; i++)
            {
                drawingContext.DrawArc(this.GetBrush(colors, i), null, center, radius, offset - 1.0f, angle + 2.0f);
                offset += angle;
            }
        }

        private void DrawFanCircularGradient(DrawingContext drawingContext, Color[] colors, float scale, float angleOffset = 0)
        {
            // Each color's share is split into five sub-arcs. The two outer pairs blend toward the
            // previous and the next color, with weights 0.60 and 0.80, around a pure middle arc.
            // Indices -1 and Length wrap through GetBrush. For example, 4 colors give 18°
            // sub-arcs.
            Rect boundingBox = this.GetBoundingBox();
            Point center = new Point((boundingBox.Width / 2) + boundingBox.Left, (boundingBox.Height / 2) + boundingBox.Top);
            double radius = (boundingBox.Width * scale) / 2;

            double angle = 360f / colors.Length / 5;
            double offset = angleOffset;
            for (int i = 0; i < colors.Length; i++)
            {
                SolidColorBrush colorBefore = this.GetBrush(colors, i - 1) as SolidColorBrush;
                SolidColorBrush colorCurrent = this.GetBrush(colors, i) as SolidColorBrush;
                SolidColorBrush colorAfter = this.GetBrush(colors, i + 1) as SolidColorBrush;

                drawingContext.DrawArc(new SolidColorBrush(colorCurrent.Color.Blend(colorBefore.Color, 0.60)), null, center, radius, offset, angle + 1.0f);
                offset += angle;

                drawingContext.DrawArc(new SolidColorBrush(colorCurrent.Color.Blend(colorBefore.Color, 0.80)), null, center, radius, offset, angle + 1.0f);
                offset += angle;

                drawingContext.DrawArc(colorCurrent, null, center, radius, offset, angle + 1.0f);
                offset += angle;

                drawingContext.DrawArc(new SolidColorBrush(colorCurrent.Color.Blend(colorAfter.Color, 0.80)), null, center, radius, offset, angle + 1.0f);
                offset += angle;

                drawingContext.DrawArc(new SolidColorBrush(colorCurrent.Color.Blend(colorAfter.Color, 0.60)), null, center, radius, offset, angle + 1.0f);
                offset += angle;
            }
        }

        private void DrawFanSolidBacklight(DrawingContext drawingContext, Brush brush, float scale)
        {
            this.DrawFanSolidBacklight(drawingContext, this.GetBoundingBox(), brush, scale);
        }

        private void DrawFanSolidBacklight(DrawingContext drawingContext, Rect area, Brush brush, float scale)
        {
            // The ellipse is centered in area, with its width and height scaled separately, so a
            // non-square box gives an oval. For example, scale 0.9 on an 80-wide box gives a
            // horizontal radius of 36.
            Point center = new Point((area.Width / 2) + area.Left, (area.Height / 2) + area.Top);

            drawingContext.DrawEllipse(brush, null, center, (area.Width * scale) / 2, (area.Height * scale) / 2);
        }

        private void DrawFanForeground(DrawingContext drawingContext)
        {
            // Configure tiles use one fixed image. Otherwise the key is "IconFan", with "Selected"
            // appended when this strip is the parent's main part and the control is hit-testable.
            // FindResource throws on a missing key; the null check only skips a resource of
            // another type.
            DrawingImage drawingImage = null;
            if (this.IsConfigureTile)
            {
                drawingImage = this.FindResource("IconFanConfigure") as DrawingImage;
            }
            else
            {
                drawingImage = this.FindResource(string.Format("IconFan{0}", this.IsSelected() && this.IsHitTestVisible ? "Selected" : string.Empty)) as DrawingImage;
            }

            if (drawingImage != null)
            {
                drawingContext.DrawImage(drawingImage, this.GetBoundingBox());
            }
        }

        private bool IsSelected()
        {
            // Selected means this strip equals the parent device's DialogMainPart. The result is
            // false when no strip is bound or the parent is not of that device base type.
            if (this.LedStrip != null)
            {
                BarbudaAntiguaLedDeviceViewModelBase parrentDevice = this.LedStrip.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase;
                if (parrentDevice != null)
                {
                    return this.LedStrip.Equals(parrentDevice.DialogMainPart);
                }
            }

            return false;
        }

        private bool IsSingleColorWithinFrameEffect()
        {
            // The group modes listed here draw LED 0's color as one disc or box in the fan and
            // SPEC routines, instead of per-LED segments.
            return this.LedStrip != null
                 && (this.LedStrip.DialogLedStripGroupMode == LedStripGroupMode.Static
                 || this.LedStrip.DialogLedStripGroupMode == LedStripGroupMode.Pulse
                 || this.LedStrip.DialogLedStripGroupMode == LedStripGroupMode.Flash
                 || this.LedStrip.DialogLedStripGroupMode == LedStripGroupMode.Overlay
                 || this.LedStrip.DialogLedStripGroupMode == LedStripGroupMode.Visor
                 || this.LedStrip.DialogLedStripGroupMode == LedStripGroupMode.File
                 || this.LedStrip.DialogLedStripGroupMode == LedStripGroupMode.Base);
        }

        private Rect GetBoundingBox()
        {
            // Gives the content area inset by both padding and ColorMargin on each side. For
            // example, a 100×60 control with padding 5 and margin 2 gives Rect(7, 7, 86, 46).
            return new Rect(
                this.ColorMargin + this.Padding.Left,
                this.ColorMargin + this.Padding.Top,
                this.ActualWidth - 2 * this.ColorMargin - this.Padding.Left - this.Padding.Right,
                this.ActualHeight - 2 * this.ColorMargin - this.Padding.Top - this.Padding.Bottom);
        }

        private LedStripMode GetLedStripMode(LedStripGroupViewModel group)
        {
            // Reads the mode from this.LedStrip's parent view model, not from the group argument.
            // The enum's default is returned when no strip is bound.
            LedStripMode ledStripMode = default(LedStripMode);
            if (this.LedStrip != null)
            {
                ledStripMode = this.LedStrip.ParentViewModel.DialogLedStripMode;
            }

            return ledStripMode;
        }

        private Brush GetBrush(Color[] colors, int i)
        {
            // Wraps the index into range, so -1 maps to the last color and Length maps to 0;
            // colors must be non-empty for these loops to end. Brightness of 100 or more, or
            // Direct mode, uses the raw color. Values from 1 to 99 blend with the off color at
            // Brightness / 100, for example 50 gives 0.5. Zero or less returns the off brush.
            while (i < 0)
            {
                i += colors.Length;
            }

            while (i >= colors.Length)
            {
                i -= colors.Length;
            }

            Brush result = LedExtensions.DEFAULT_OFF_BRUSH;
            if (this.Brightness >= 100 || RenderingMode == LedViewControlRenderingMode.Direct)
            {
                result = new SolidColorBrush(colors[i]);
            }
            else if (this.Brightness > 0)
            {
                result = new SolidColorBrush(colors[i].Blend(LedExtensions.DEFAULT_OFF_COLOR, this.Brightness / 100d));
            }

            return result;
        }

        private void RenderBackground(DrawingContext drawingContext)
        {
            // The pen starts at zero thickness, and plain colors fall back to fixed defaults when
            // the brushes are not solid colors. Borders and hover tints are applied only to
            // hit-testable controls with a bound strip.
            Pen pen = new Pen(this.BorderBrush, 0);
            Brush brush = this.Background;
            Color backgroundColor = Colors.DarkGray;
            Color foregroundColor = Colors.White;
            Color borderColor = Colors.White;

            if (Background is SolidColorBrush)
            {
                backgroundColor = ((SolidColorBrush)this.Background).Color;
            }

            if (Foreground is SolidColorBrush)
            {
                foregroundColor = ((SolidColorBrush)this.Foreground).Color;
            }

            if (BorderBrush is SolidColorBrush)
            {
                borderColor = ((SolidColorBrush)this.BorderBrush).Color;
            }

            if (this.IsHitTestVisible && this.LedStrip != null)
            {
                BarbudaAntiguaLedDeviceViewModelBase parrentDevice = this.LedStrip.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase;
                LedStripGroupMode dialogLedStripGroupMode = this.LedStrip.DialogLedStripGroupMode;
                DramRgbProLedStripSensorViewModel dramSlot = this.LedStrip.ParentViewModel as DramRgbProLedStripSensorViewModel;

                // A DRAM slot whose DialogIsAll is set never gets a border or hover tint.
                if (dramSlot != null && dramSlot.DialogIsAll)
                {
                    pen.Thickness = 0;
                }
                else
                {
                    if (parrentDevice != null && this.LedStrip.Equals(parrentDevice.DialogMainPart))
                    {
                        pen.Thickness = 2;
                    }
                    else if (parrentDevice != null && LedStripGroupModeProvider.IsChannelMode(dialogLedStripGroupMode) &&
                        this.LedStrip.ParentViewModel == parrentDevice.DialogMainPart.ParentViewModel &&
                        !(parrentDevice.DialogMainPart is JotunLedStripGroupViewModel) &&
                        !(parrentDevice.DialogMainPart is CrystalLedStripGroupViewModel))
                    {
                        pen.Thickness = 2;
                    }
                    else if (this.IsClicked && this.IsEntered)
                    {
                        pen.Thickness = 2;
                    }
                    else if (this.IsEntered)
                    {
                        pen.Thickness = 2;
                        SolidColorBrush solidColorBrush = new SolidColorBrush(borderColor);
                        solidColorBrush.Opacity = 0.5;
                        pen.Brush = solidColorBrush;
                    }

                    // The background is tinted toward the foreground color, with weight 0.75 when
                    // pressed while hovered and 0.85 when only hovered.
                    if (this.IsClicked && this.IsEntered)
                    {
                        brush = new SolidColorBrush(backgroundColor.Blend(foregroundColor, 0.75));
                    }
                    else if (this.IsEntered)
                    {
                        brush = new SolidColorBrush(backgroundColor.Blend(foregroundColor, 0.85));
                    }
                }
            }

            // The background rectangle is inset by padding only, not by ColorMargin, so it
            // surrounds the LED drawing area.
            drawingContext.DrawRectangle(brush, pen, new Rect(this.Padding.Left, this.Padding.Top, this.ActualWidth - this.Padding.Left - this.Padding.Right, this.ActualHeight - this.Padding.Top - this.Padding.Bottom));
        }

        private void EnhanceBrightness(Color[] colors, int brightness)
        {
            // Only the exact dialog brightness values 33 and 66 change the colors, scaling them by
            // 1.5 and 1.25; any other value leaves them as they are.
            if (brightness == 33)
            {
                colors.Multiply(1.5f);
            }
            else if (brightness == 66)
            {
                colors.Multiply(1.25f);
            }
        }
        #endregion
    }
}
