using System.Threading.Tasks;
using Autodesk.Revit.UI;
using zalrator.AppLoader.Services;
using Xunit;

namespace zalrator.AppLoader.Tests.App
{
    /// <summary>
    /// Job 20. The profile server's address is fixed in UserService, so no local server can answer;
    /// the no-user path and the reading of an answer (JsonHelper) are tested.
    /// </summary>
    public class UserProfileTests
    {
        [Fact]
        public async Task Profile_WithoutSignedInUser_IsNull_AndAnAnswerFillsNameAndCompany()
        {
            UIApplication.Current = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            Assert.Null(await new UserService().GetUserDataAsync());
            Assert.Null(new UserService().GetUserData());

            var user = JsonHelper.Deserialize<UserData>("{\"userName\":\"jdoe\",\"name\":\"Jane Doe\",\"company\":\"Acme\",\"autodeskEmployee\":true}");
            Assert.Equal("Jane Doe - Acme", user.ToString());
            Assert.True(user.AutodeskEmployee);
        }
    }
}
