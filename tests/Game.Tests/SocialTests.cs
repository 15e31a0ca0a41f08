/*
 * Starts the whole application under a chosen social platform and checks sign-in, failed sign-in
 * and logout. The platform comes from an environment variable, and each login outcome from a
 * static testAccount on the Facebook or Play Games SDK class. Because the variable and both
 * accounts are process-wide, each test sets the account it needs and puts back a default
 * afterwards. Assertions go through AppHost's static app, window and text lookups.
 */
using System;
using System.IO;
using System.Linq;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows.Default;
using Facebook.Unity;
using GooglePlayGames;
using Xunit;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// Runs the program with a social platform, as the start command's --social sets it for
        /// the whole run.
        /// </summary>
        private static void Run(string platform, Action<AppHost> body)
        {
            // The variable is read when the AppHost starts, so it must be set before the host is
            // built.
            Environment.SetEnvironmentVariable("GAME_SOCIAL_PLATFORM", platform);
            try
            {
                using (var host = new AppHost())
                {
                    body(host);
                }
            }
            finally
            {
                // The variable is cleared even when an assertion fails, so later tests start with
                // no social platform.
                Environment.SetEnvironmentVariable("GAME_SOCIAL_PLATFORM", null);
            }
        }

        /// <summary>
        /// The home screen never opens and no user id is assigned, so start-up stopped before
        /// sign-in finished.
        /// </summary>
        private static void AssertStartUpStoppedWithItsWaitWindow()
        {
            var wait = Assert.IsType<WaitWindow>(AppHost.window);
            Assert.Equal("Social platform connection error", AppHost.Text(wait, "Caption"));
            Assert.NotSame(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
            Assert.Null(AppHost.app.appUser.userId);
        }

        [Fact]
        public void FacebookSignsInWithTheGraphsNameAndPictureOnce()
        {
            // Logging out first keeps a login from an earlier test from satisfying this one.
            FB.LogOut();
            FB.testAccount = new Facebook.Unity.TestAccount { id = "2001", firstName = "Ada", lastName = "Lovelace", pictureUrl = "https://pictures.example/2001" };
            var log = new StringWriter();
            var stdout = Console.Out;
            Run("fb", host =>
            {
                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
                Assert.Equal("Ada Lovelace", AppHost.Text(AppHost.app.homeScreen, "User"));
                Assert.Equal("https://pictures.example/2001", AppHost.app.appUser.socialData.photoUrl);
                Assert.Equal("2001", AppHost.app.appUser.userId);
                Assert.Equal("fb", AppHost.app.appUser.GetAuthData().authType);

                // Console output is captured only around the restart and restored in finally, even
                // when the key press fails.
                Console.SetOut(log);
                try
                {
                    host.Key(UnityEngine.KeyCode.Space);
                    host.Frames(2);
                }
                finally
                {
                    Console.SetOut(stdout);
                }
                // After Space restarts the app, exactly one "FB user data" line is logged.
                Assert.Equal(1, log.ToString().Split('\n').Count(l => l.StartsWith("FB user data")));
                Assert.Equal("Ada Lovelace", AppHost.Text(AppHost.app.homeScreen, "User"));
            });
        }

        [Fact]
        public void CancelledFacebookLoginStopsStartUp()
        {
            FB.LogOut();
            FB.testAccount = new Facebook.Unity.TestAccount { acceptsLogin = false };
            Run("fb", host => AssertStartUpStoppedWithItsWaitWindow());
            // Restores a default account, since the static field outlives the test.
            FB.testAccount = new Facebook.Unity.TestAccount();
        }

        [Fact]
        public void PlayGamesSignsInTheLocalUser()
        {
            PlayGamesPlatform.testAccount = new GooglePlayGames.TestAccount { id = "g42", userName = "Grace" };
            Run("gpg", host =>
            {
                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
                Assert.Equal("Grace", AppHost.Text(AppHost.app.homeScreen, "User"));
                Assert.Equal("g42", AppHost.app.appUser.userId);
                Assert.Equal("gpg", AppHost.app.appUser.GetAuthData().authType);
            });

            PlayGamesPlatform.testAccount = new GooglePlayGames.TestAccount { acceptsSignIn = false };
            Run("gpg", host => AssertStartUpStoppedWithItsWaitWindow());
            PlayGamesPlatform.testAccount = new GooglePlayGames.TestAccount();
        }

        [Fact]
        public void LogoutActsOnlyForFacebook()
        {
            FB.LogOut();
            FB.testAccount = new Facebook.Unity.TestAccount();
            Run("fb", host =>
            {
                host.Click(AppHost.Screen("LogoutButton"));
                Assert.False(FB.IsLoggedIn);
                var wait = Assert.IsType<WaitWindow>(AppHost.window);
                Assert.Equal("Logout complete", AppHost.Text(wait, "Caption"));
            });

            // A host started without the platform variable: the logout click opens no window and
            // leaves the home screen current.
            using (var host = new AppHost())
            {
                host.Click(AppHost.Screen("LogoutButton"));
                Assert.Null(AppHost.window);
                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
            }
        }
    }
}
