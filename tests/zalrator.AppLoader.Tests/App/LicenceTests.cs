using System;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using Xunit;

namespace zalrator.AppLoader.Tests.App
{
    /// <summary>
    /// Job 19. CommandConsoleShow's Execute names AppConsole, which holds a WPF window, so under
    /// Mono only the other two gated ribbon commands can run.
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void Licence_StartsAndStops_Refuses_AndTheRibbonCommandsReturnWithoutRunning()
        {
            UIApplication.Current = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            var application = RevitApplication.UIControlledApplication;
            var licence = new ApiApplication();

            Assert.Equal(Result.Succeeded, licence.OnStartup(application));
            Assert.False(ApiService.IsValid);
            Assert.True(CommandWindow.IsRegisterClass());

            // Past the gate they would open the manager window (WPF) and fail here.
            string message = null;
            Assert.Equal(Result.Succeeded, new CommandAddIn().Execute(null, ref message, null));
            Assert.Equal(Result.Succeeded, new CommandAddInFaseLess().Execute(null, ref message, null));

            Assert.Equal(Result.Succeeded, licence.OnShutdown(application));
        }
    }
}
