/*
 * Turns sensor readings into one-time alarm actions by comparing each value with the
 * notification's enabled minimum and maximum. A sensor that trips is remembered in a set, so its
 * actions fire once and stay latched until ResetAlertState clears the set and asks DevicesMonitor
 * to restore fans from alert.
 */
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Service.Common;
using CyvaVan.Service.Service;
using CyvaVan.Service.Common.Core;


namespace CyvaVan.Service.Notifications
{
  internal class NotificationProcessor
  {
    #region Fields

    private readonly DevicesMonitor devicesMonitor;

    private readonly HashSet<SensorInstance>
      alertSensorsCollection = new HashSet<SensorInstance>();

    #endregion Fields


    #region Constructors

    public NotificationProcessor(DevicesMonitor monitor)
    {
      devicesMonitor = monitor;
    }

    #endregion Constructors



    #region Public Methods

    public void ProcessSensorData(SensorNotificationData notification, SensorValue sensValue)
    {
      // Both limits are strict: with MaxValue 80, a reading of 80 does not alarm but 80.5 does; a
      // disabled limit never alarms.
      var alarmMin = notification.IsMinEnabled && sensValue.Value < notification.MinValue;

      var alarmMax = notification.IsMaxEnabled && sensValue.Value > notification.MaxValue;

      var alarm = alarmMax || alarmMin;

      if (alarm && !alertSensorsCollection.Contains(sensValue.Sensor))
      {
        // raise actions
        RaiseNotificationActions(notification, sensValue.Sensor);
        // Added only after the actions run; a reading that comes back in range does not remove it.
        alertSensorsCollection.Add(sensValue.Sensor);
      }
    }

    public SensorInstance[] GetAlertSensors()
    {
      return alertSensorsCollection.ToArray();
    }


    public void ResetAlertState()
    {
      alertSensorsCollection.Clear();
      devicesMonitor.RestoreAllFansFromAlert();
    }

    #endregion Public Methods



    #region Private Methods

    private void RaiseNotificationActions(SensorNotificationData notification, SensorInstance sensor)
    {
      if (notification.IsShutdownPC)
      {
        // When the delay is disabled, the shutdown is requested with a delay of 0.
        OperatingSystemUtil.ShutdownPC(notification.IsShutdownDelayEnabled? notification.ShutdownDelay:0);
      }

      // A run-file action with a null or empty path is skipped.
      if (notification.IsRunFile && !string.IsNullOrEmpty(notification.FilePath))
      {
        devicesMonitor.SendRunFileRequest(notification.FilePath);
      }

      if (notification.IsSetAllFans100Percents)
      {
        devicesMonitor.SetAllFans100Percents();
      }

      if (notification.IsTriggerAllLeds)
      {
        devicesMonitor.SetAllLedsColor(notification.LedColor);
      }
    }

    #endregion
  }
}
