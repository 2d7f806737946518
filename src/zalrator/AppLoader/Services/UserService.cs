/*
 * Downloads a user profile by user id and deserializes it into UserData. With no id given, the id
 * is LoginUserId, read through a new RibbonItemEventArgs, and an empty id gives null without any
 * download. Initialize starts a background fetch and stores its result in the static User shared
 * by all callers. RequestUserData and the instance methods return a profile without storing it.
 */
using Autodesk.Revit.UI.Events;
using System.Threading.Tasks;

namespace zalrator.AppLoader.Services
{
    public class UserService
    {
        private static UserData _user;
        public static void Initialize(string userid = null)
        {
            // The task is not awaited, so User keeps its earlier value, null at first, until the
            // download finishes. If the task fails, User keeps that value.
            Task.Run(async () =>
            {
                var userService = new UserService();
                User = await userService.GetUserDataAsync(userid);
            });
        }

        public static UserData RequestUserData(string userid = null)
        {
            var userService = new UserService();
            return userService.GetUserData(userid);
        }

        public static UserData User
        {
            get { return _user; }
            private set { _user = value; }
        }

        private string Address(string userid)
        {
            return "https://users.example/user?userid=" + userid;
        }

        private string GetLoginUserId()
        {
            return new RibbonItemEventArgs().Application.Application.LoginUserId;
        }

        public UserData GetUserData(string userid = null)
        {
            if (userid == null)
                userid = this.GetLoginUserId();
            if (string.IsNullOrEmpty(userid))
                return null;

            string text = RequestUtils.DownloadString(this.Address(userid));

            return JsonHelper.Deserialize<UserData>(text);
        }

        public async Task<UserData> GetUserDataAsync(string userid = null)
        {
            if (userid == null)
                userid = this.GetLoginUserId();

            if (string.IsNullOrEmpty(userid))
                return null;

            string text = await RequestUtils.DownloadStringAsync(this.Address(userid));

            if (text == null)
                return null;

            return JsonHelper.Deserialize<UserData>(text);
        }
    }
}
