/*
 * Keeps one shared frame counter driven by a 100 ms DispatcherTimer. Each tick raises
 * AnimationFrameReached with the current frame index and then advances the index. Callers
 * subscribe, call RunAnimation to start ticking, and StopAnimation halts the timer only once no
 * handler is still subscribed. The timer ticks on the dispatcher of the thread that first called
 * RunAnimation.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace CyvaVan.Win7.Controls
{
	public class LedColorAnimationController
	{
		#region const

		public const int DefaultTimerPeriodMs = 100;

		#endregion

		#region fields

		/// <summary>
		/// Built on the first read of Instance; the constructor is protected, so outside code
		/// shares this one object.
		/// </summary>
		private static Lazy<LedColorAnimationController> instance = new Lazy<LedColorAnimationController>(() => new LedColorAnimationController());

		private DispatcherTimer timer;

		/// <summary>
		/// Index reported on the next tick; FrameIndex lets callers restart the sequence or jump
		/// within it.
		/// </summary>
		private int frameIndex;
		#endregion

		#region events

		public event EventHandler<LedStripAnimationEventArgs> animationFrameReached;

		#endregion

		#region properties

		public static LedColorAnimationController Instance => instance.Value;

	    public int FrameIndex
	    {
	        get
	        {
	            return frameIndex;
            }
	        set
	        {
	            frameIndex = value;
	        }
	    }

		#endregion

		#region constructors

		protected LedColorAnimationController() { }

		#endregion

		#region public methods

		public event EventHandler<LedStripAnimationEventArgs> AnimationFrameReached
			{
				add
				{
					// A handler already in the invocation list is not added again, so subscribing
					// twice still gives one call per tick.
					if (animationFrameReached == null || !animationFrameReached.GetInvocationList().Contains(value))
					{
					    this.animationFrameReached += value;
					}
				}
				remove { animationFrameReached -= value; }
			}

			public void RunAnimation()
		{
			this.RunTimer();
		}

		public void StopAnimation()
		{
			// Stopping is skipped while any handler is attached, so callers must unsubscribe
			// before StopAnimation has an effect.
			if (!this.IsEventHandlerRegistered())
			{
				this.StopTimer();
			}
		}

		#endregion

		#region protected

		protected virtual void OnAnimationFrameReached(LedStripAnimationEventArgs e)
		{
			this.animationFrameReached?.Invoke(this, e);
		}

		public class LedStripAnimationEventArgs : EventArgs
		{
			public int FrameIndex { get; set; }
		}
		#endregion

		#region private methods

		private bool IsEventHandlerRegistered()
		{
			return this.animationFrameReached != null && this.animationFrameReached.GetInvocationList().Length > 0;
		}

		private void RunTimer()
		{
			// The timer and its Tick hookup are made only once; later calls just restart a stopped
			// timer.
			if (this.timer == null)
			{
				this.timer = new DispatcherTimer();
				this.timer.Interval = TimeSpan.FromMilliseconds(DefaultTimerPeriodMs);
				this.timer.Tick += this.OnTimer;
				this.timer.Start();
			}
			else if (!this.timer.IsEnabled)
			{
				this.timer.Start();
			}
		}

		private void StopTimer()
		{
			if (this.timer != null)
			{
				this.timer.Stop();
			}
		}

		private void OnTimer(object sender, EventArgs e)
		{
			// Subscribers see the index before it advances, so a fresh controller reports 0 first.
			LedStripAnimationEventArgs args = new LedStripAnimationEventArgs
			{
				FrameIndex = this.frameIndex
			};

			this.OnAnimationFrameReached(args);
            this.IncrementFrameIndex();
		}

	    private void IncrementFrameIndex()
	    {
            this.frameIndex++;
            // Reaching int.MaxValue resets the index to 0, so the value reported after
            // int.MaxValue - 1 is 0 and the counter never overflows.
            if (this.frameIndex == int.MaxValue)
            {
                this.frameIndex = default(int);
            }
		}
		#endregion
	}
}
