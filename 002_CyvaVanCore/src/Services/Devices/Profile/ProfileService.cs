using System;
using System.Linq;
using CyvaVan.Core.ViewModels;

namespace CyvaVan.Core.Services.Devices.Profile
{
    /// <summary>
    /// When the user picks another profile, every device gets that profile's settings.
    /// </summary>
    public class ProfileService
    {
        public ProfileService(IAppSettings settings, DeviceViewModelsPool pool)
        {
            settings.ProfileChange.Subscribe(profile =>
            {
                foreach (DeviceViewModelBase device in pool.Devices.ToList())
                {
                    device.OnProfile();
                    (device as IReactProfileChanging)?.OnProfileChange(profile);
                }
            });
        }
    }
}
