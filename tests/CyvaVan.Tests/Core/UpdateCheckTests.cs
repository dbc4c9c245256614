using System;
using System.Net;
using System.Threading.Tasks;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.ModalDialog;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class UpdateCheckTests : IWebRequestCreate
    {
        private int requests;

        [Fact]
        public async Task TheStartChecksForUpdatesUnlessNeverCheckIsSet()
        {
            var settings = new TestSettings { IsNeverCheckUpdates = true };
            var updates = new SoftwareUpdateService(settings);
            var window = new MainWindowViewModel(CoreFixtures.Services(new FakeDataService(), settings), updates);
            WebRequest.RegisterPrefix(updates.CheckUpdatesUrl, this);

            await window.CheckUpdatesAtStart();
            Assert.Equal(0, this.requests);

            // No network here: the request fails, the check reports no update, and no dialog opens
            // (no dialog service is bound, so opening one would throw).
            settings.IsNeverCheckUpdates = false;
            await window.CheckUpdatesAtStart();
            Assert.Equal(1, this.requests);
        }

        [Fact]
        public async Task TheCheckForUpdatesDialogAlwaysHasAStringKeyToShow()
        {
            var check = new CheckUpdateViewModel(new SoftwareUpdateService(new TestSettings()), CoreFixtures.Services(new FakeDataService()));
            // Empty while the check runs, or already its result: never null, which the view can't show.
            Assert.NotNull(check.Status);

            // The update server's name does not resolve here.
            await check.Completion;
            Assert.Equal("ErrorChecking", check.Status);
        }

        public WebRequest Create(Uri uri)
        {
            this.requests++;
            return WebRequest.CreateDefault(uri);
        }
    }
}
