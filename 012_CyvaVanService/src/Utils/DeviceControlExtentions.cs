/*
 * Retries a device control request up to RetriesCount attempts in total, waiting WaitInterval
 * after each failure except the last. Each failure is logged as a warning. After the fifth failure
 * the exception is rethrown, having waited four times, 400 ms in all.
 */
using System;
using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DevicesData;
using NLog;

namespace CyvaVan.Service.Utils
{
	/// <summary>
	/// Contains the <see cref="DeviceControlExtentions.ProcessDeviceRequest"/> extension
	/// </summary>
	public static class DeviceControlExtentions
	{
		private const int RetriesCount = 5;
		private static readonly TimeSpan WaitInterval = TimeSpan.FromMilliseconds(100);

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		public static async Task ProcessDeviceRequest(this IDeviceControl device, DeviceCommunicationData data)
		{
			// i counts failures only; a successful call returns at once, so the delay below runs
			// only after a failed attempt that is not the last.
			for (int i = 0; true; )
			{
				try
				{
					await device.ProcessControlData(data);
					return;
				}
				catch (Exception ex)
				{
					i++;
					Logger.Warn("Exception of type {0} occured (try {1} of {2}) {3} {4}", ex.GetType(), i, RetriesCount, Environment.NewLine, ex.ToString());

					// A bare throw rethrows the caught exception with its original stack trace.
					if (i == RetriesCount)
						throw;
				}

				// Milliseconds is the millisecond component of the interval, which equals the full
				// value (100) only because the interval is under one second.
				Logger.Debug("Sleeping for {0} milliseconds", WaitInterval.Milliseconds);
				await Task.Delay(WaitInterval);
			}
		}
	}
}
