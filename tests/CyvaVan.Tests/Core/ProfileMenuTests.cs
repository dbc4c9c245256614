/*
 * Saves two profiles, builds the main window over them and checks the tray entries of its first
 * profile menu. The entries must follow the profiles' `Order`, and clicking the last one, "b" with
 * Order 2, must make it the current profile in the same TestSettings.
 */
using System.Linq;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class ProfileMenuTests
    {
        /// <summary>
        /// The tray lists the menu's entries but its last, the one managing the profiles.
        /// </summary>
        [Fact]
        public void TheTrayListsEveryProfileAndPicksTheLast()
        {
            var settings = new TestSettings();
            settings.SaveProfileSettings(new ProfileSettings { Id = "a", Title = "A", Order = 1, Type = ProfileType.MyProfile });
            settings.SaveProfileSettings(new ProfileSettings { Id = "b", Title = "B", Order = 2, Type = ProfileType.MyProfile });
            var window = new MainWindowViewModel(CoreFixtures.Services(new FakeDataService(), settings), new SoftwareUpdateService(settings));

            var tray = window.Profiles.First().Profiles.Data.SkipLast().ToList();
            Assert.Equal(settings.GetProfiles().OrderBy(p => p.Order).Select(p => p.Id), tray.Select(p => p.Id));

            tray.Last().ClickCommand.Execute(null);
            Assert.Equal("b", settings.CurrentProfile);
        }
    }
}
