/*
 * Keeps the latest temperature reported for each sensor in memory and works out which temperature
 * sensor a group follows. A group setting already stored in the shared settings wins. Failing
 * that, GetGroupSetting picks a sensor from the recorded cpuid temperatures and saves that choice,
 * so it can only succeed after SetOrUpdateGroupTemperature has recorded such a sensor.
 */
using System.Linq;
using System.Collections.Generic;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Service.Groups
{
  internal class GroupsService : IGroupsService
  {
    #region Fields

    private readonly ILog logger;
    private readonly ISettingsShared settingsSource;

    /// <summary>
    /// Holds one value per sensor; a later report overwrites the earlier one, and no code here
    /// removes entries.
    /// </summary>
    private readonly IDictionary<SensorInstance, double>
      groupTemperatures = new Dictionary<SensorInstance, double>();

    #endregion Fields



    #region Constructors

    public GroupsService(ISettingsShared settings)
    {
      settingsSource = settings;
      logger = this.CreateLogger();
    }

    #endregion Constructors

    #region Properties

    public ISettingsShared Settings
    {
      get { return settingsSource; }
    }

    #endregion Properties



    #region IGroupsService Members

    public void SetOrUpdateGroupTemperature(SensorInstance tempSource, double tempValue)
    {
      logger.Trace("Set temperature. #temp = {0}, #sensor = {1}", tempValue, tempSource.OriginalName);
      groupTemperatures[tempSource] = tempValue;
    }

    public double GetGroupTemperature(SensorInstance tempSource)
    {
      var temperature = -1.0;
      // On a miss TryGetValue sets the out value to 0, so it is set back to -1 to mark an unknown
      // sensor.
      if (!groupTemperatures.TryGetValue(tempSource, out temperature))
      {
        temperature = -1.0;
      }
      return temperature;
    }


    public GroupSetting GetGroupSetting(SensorInstance sensor)
    {
      var setting = settingsSource.GetGroupSetting(sensor);

      if (setting != null)
      {
        return setting;
      }

      var temp = SensorInstance.Empty;
      var groups = groupTemperatures.Keys.Where(k => k.ParentDevice.DeviceTypeInfo.Pid == "cpuid").ToList();

      // Ends with the last sensor named Package if there is one, else the first one enumerated;
      // for keys Core0, Package, Core1 it takes Core0, then Package, then keeps Package.
      foreach (var tmpSensor in groups)
      {
        temp = tmpSensor.OriginalName == "Package" ? tmpSensor : temp;

        if (temp == SensorInstance.Empty)
        {
          temp = tmpSensor;
        }
      }

      if (temp != SensorInstance.Empty)
      {
        setting = new GroupSetting {Instance = sensor, Temp = temp};
        settingsSource.SaveGroupSetting(setting);
      }

      return setting;
    }


    public IEnumerable<SensorInstance> GetTempSensorsForParent(DeviceInstance device)
    {
      return groupTemperatures.Keys.Where(k => k.ParentDevice == device);
    }

    #endregion
  }
}
