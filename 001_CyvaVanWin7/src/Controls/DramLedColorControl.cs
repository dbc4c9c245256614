/*
 * Shows a DRAM LED sensor's colour as a filled rectangle driven by animation frames.
 * OnAnimationFrameReached turns the incoming frame index into one relative to a start frame and
 * passes it to RenderFrame. RenderFrame asks DramLedColorEffectController.NextIteration for the
 * colour and redraws only when a change is reported. LedMode, Brightness and Trigger are bindable
 * properties whose changes request a re-render; Trigger does so only on a false-to-true change,
 * after a delay.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.Controls
{
	public class DramLedColorControl : LedColorControlBase
	{
		/// <summary>
		/// Frame index treated as frame zero; set on the first frame or realigned from the dialog
		/// timestamp.
		/// </summary>
		protected int startAtFrame = 0;

		static DramLedColorControl()
		{
			LedModeProperty =
			  DependencyProperty.Register("LedMode", typeof(DramLedMode),
				typeof(DramLedColorControl),
				new FrameworkPropertyMetadata(OnLedModeChanged));
			BrightnessProperty =
			  DependencyProperty.Register("Brightness", typeof(int),
				typeof(DramLedColorControl),
				new FrameworkPropertyMetadata(OnBrightnessChanged));
			TriggerProperty =
			  DependencyProperty.Register("Trigger", typeof(bool),
				typeof(DramLedColorControl),
				new FrameworkPropertyMetadata(OnTriggerChanged));
		}

		public static readonly System.Windows.DependencyProperty LedModeProperty;

		[System.ComponentModel.Bindable(true)]
		public DramLedMode LedMode
		{
			get => (DramLedMode)this.GetValue(LedModeProperty);
			set => this.SetValue(LedModeProperty, value);
		}

		private static void OnLedModeChanged(System.Windows.DependencyObject obj,
		  System.Windows.DependencyPropertyChangedEventArgs args)
		{
			var control = (DramLedColorControl)obj;
			control.InvalidateRendering();
		}

		public static readonly System.Windows.DependencyProperty BrightnessProperty;

		[System.ComponentModel.Bindable(true)]
		public int Brightness
		{
			get => (int)this.GetValue(BrightnessProperty);
			set => this.SetValue(BrightnessProperty, value);
		}

		private static void OnBrightnessChanged(System.Windows.DependencyObject obj,
		  System.Windows.DependencyPropertyChangedEventArgs args)
		{
			var control = (DramLedColorControl)obj;
			control.InvalidateRendering();
		}

		public static readonly System.Windows.DependencyProperty TriggerProperty;

		[System.ComponentModel.Bindable(true)]
		public bool Trigger
		{
			get => (bool)this.GetValue(TriggerProperty);
			set => this.SetValue(TriggerProperty, value);
		}

		private static async void OnTriggerChanged(System.Windows.DependencyObject obj,
		  System.Windows.DependencyPropertyChangedEventArgs args)
		{
			// Only a change from false to true goes on; null values, true to false, or true to
			// true are ignored.
			if (args.NewValue == null || !(bool)args.NewValue ||
				args.OldValue == null || (bool)args.OldValue)
				return;
			var control = (DramLedColorControl)obj;
			// Waits 400 ms before the re-render; being async void, the handler returns to the
			// property system before the wait ends.
			await Task.Delay(400);
			control.InvalidateRendering();
		}

		protected override void OnAnimationFrameReached(object sender,
		  LedColorAnimationController.LedStripAnimationEventArgs e)
		{
			if (isFirstFrame)
			{
				startAtFrame = e.FrameIndex;
			}
			else if (this.DataContext is DramBaseLedColorSensorViewModel bmodel)
			{
				// With a dialog timestamp, the start moves so the relative index equals elapsed
				// milliseconds divided by 100 (integer division after the cast); e.g. 2500 ms
				// since the timestamp gives index 25 whenever the frames began.
				if (bmodel.DialogTimestamp != default)
					startAtFrame = e.FrameIndex -
								   (int)DateTime.Now.Subtract(bmodel.DialogTimestamp)
									 .TotalMilliseconds /
								   100;
			}

			long index = e.FrameIndex - startAtFrame;
			// A negative difference, e.g. when the timestamp lies in the future, wraps by adding
			// int.MaxValue before the cast back to int.
			if (index < 0)
				index += int.MaxValue;
			RenderFrame((int)index);
		}

		protected override void RenderFrame(int frameIndex)
		{
			try
			{
				var __ = drawingRect;
				if (this.Visibility != Visibility.Visible ||
					!(this.DataContext is DramLedColorSensorViewModel model))
					return;
				var isUpdateRequired = DramLedColorEffectController.NextIteration(model,
				  frameIndex, tempFxParams, ref drawingColor, ref isFirstFrame);
				if (isUpdateRequired)
					this.Source = Render();
				// Reached only when visible with a matching view model, so the first-frame flag
				// stays set until a colour is actually computed.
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

			// The bitmap is created once at the size at that moment, then cleared and reused; a
			// zero-sized control yields a null Source.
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
