using System.Threading.Tasks;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.ModalDialog;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class UpdateCheckTests
    {
        [Fact]
        public async Task TheCheckForUpdatesDialogShowsAStringKeyWhileItChecksAndAfter()
        {
            var check = new CheckUpdateViewModel(new SoftwareUpdateService(new TestSettings()), CoreFixtures.Services(new FakeDataService()));
            Assert.Equal(string.Empty, check.Status);

            // The update server's name does not resolve here.
            await check.Completion;
            Assert.Equal("ErrorChecking", check.Status);
        }
    }
}
