/*
 * Shows a Coolit LED sensor's current colour as one filled rectangle. Each frame, RenderFrame asks
 * CoolitLedColorEffectController.NextIteration for the next colour, which is written into the
 * shared drawingColor field and isFirstFrame flag by reference. It redraws only when that call
 * reports a change, painting into a RenderTargetBitmap kept between frames and assigned as the
 * image Source.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.Controls
{
	public class CoolitLedColorControl : LedColorControlBase
	{
		static CoolitLedColorControl()
		{
			// Registered in the static constructor, so the field is set before any instance
			// exists; a LedMode change only requests a re-render.
			LedModeProperty =
			  DependencyProperty.Register("LedMode", typeof(CoolitLedMode),
				typeof(CoolitLedColorControl),
				new FrameworkPropertyMetadata(OnCoolitDeviceLedModeChanged));
		}

		public static readonly System.Windows.DependencyProperty LedModeProperty;

		[System.ComponentModel.Bindable(true)]
		public CoolitLedMode LedMode
		{
			get => (CoolitLedMode)this.GetValue(LedModeProperty);
			set => this.SetValue(LedModeProperty, value);
		}

		private static void OnCoolitDeviceLedModeChanged(System.Windows.DependencyObject obj,
		  System.Windows.DependencyPropertyChangedEventArgs args)
		{
			var control = (CoolitLedColorControl)obj;
			control.InvalidateRendering();
		}

		protected override void RenderFrame(int frameIndex)
		{
			try
			{
				var __ = drawingRect;
				if (this.Visibility != Visibility.Visible ||
					!(this.DataContext is CoolitLedColorSensorViewModel model))
					return;
				var isUpdateRequired = CoolitLedColorEffectController.NextIteration(
				  model, frameIndex, tempFxParams, ref drawingColor,
				  ref isFirstFrame);
				if (isUpdateRequired)
					this.Source = Render();
				// Reached only when the control is visible with a Coolit view model, so the
				// first-frame flag stays set until a colour has actually been computed.
				isFirstFrame = false;
			}
			catch (Exception ex)
			{
				logger.Error(ex);
			}
		}

		private System.Windows.Media.ImageSource Render()
		{
			if (this.ActualWidth == 0 || this.ActualHeight == 0)
				return null;

			var drawingVisual = new DrawingVisual();
			using (var dc = drawingVisual.RenderOpen())
			{
				dc.DrawRectangle(new SolidColorBrush(drawingColor), null, drawingRect);
			}

			// The bitmap is created once at the size the control has at that moment, then cleared
			// and reused; a zero-sized control gets a null Source instead.
			if (bitmap == null)
				bitmap =
				  new RenderTargetBitmap(
					(int)this.ActualWidth, (int)this.ActualHeight,
					96, 96,
					PixelFormats.Default);
			else
				bitmap.Clear();
			bitmap.Render(drawingVisual);
			return bitmap;
		}
	}
}
