/*
 * Drives start-up and the home screen through AppHost. Each test creates a host in a using block,
 * which starts the application. Assertions use AppHost.Screen, Text and Children to find UI by
 * slash-separated path. Input arrives through Click and Key, and Frames or FramesUntil advance the
 * update loop. Nothing here reaches a server: battle buttons report no connection, and chest
 * opening still answers.
 */
using System;
using System.Linq;
using App;
using App.Home;
using ClientFramework.UI.Screens;
using ClientFramework.UI.Windows.Default;
using Games.TR.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void StartUpOpensTheHomeScreenWithTheUsersData()
        {
            // Disposing the host ends the application, so each test starts from a fresh app.
            using (new AppHost())
            {
                var app = AppHost.app;
                var user = app.trAppUser;
                Assert.Same(app.homeScreen, ScreenManager.instance.currentScreen);
                Assert.True(app.homeScreen.gameObject.activeInHierarchy);
                Assert.Equal("v." + AppSettings.appVersion, AppHost.Text(app.homeScreen, "Version"));
                Assert.StartsWith("User fake", AppHost.Text(app.homeScreen, "User"));
                Assert.Equal(user.socialData.userId, user.userId);

                var shown = AppHost.Children<AppCardView>(AppHost.Screen("Cards/Deck"));
                // The deck view lists the unit deck first, then the spell deck, in order.
                Assert.Equal(user.unitDeck.Concat(user.spellDeck), shown.Select(v => v.appCard));
                Assert.All(user.unitDeck, c => Assert.Equal(CardType.Unit, c.cardTemplate.type));
                Assert.Equal("0", AppHost.Text(app.homeScreen, "Gold/Amount"));
                // Exactly one of the chest list and the charge button is active: chests when
                // chestCount > 0, the button when it is 0 or less.
                Assert.Equal(user.chestCount > 0, AppHost.Screen("Chests/Chests").gameObject.activeSelf);
                Assert.Equal(user.chestCount <= 0, AppHost.Screen("Chests/ChargeButton").gameObject.activeSelf);
                // Both values are DateTime ticks; their difference here falls between one second
                // and one hour.
                var chargeSeconds = (new DateTime(user.chestChargeTime) - new DateTime(app.dbMediator.serverTime)).TotalSeconds;
                Assert.Equal(0, user.chestCount);
                Assert.InRange(chargeSeconds, 1, 3600);
                Assert.True(AppHost.Screen("Chests/ChargeTime").gameObject.activeSelf);
            }
        }

        [Fact]
        public void SelectedMapAndTeamSizeAreShownAndKeptAcrossARestart()
        {
            // One temporary prefs file is shared by both hosts so the second can read what the
            // first saved; it is deleted at the end.
            var prefsFile = System.IO.Path.GetTempFileName();
            using (var host = new AppHost(prefsFile: prefsFile))
            {
                host.Click(AppHost.Screen("MapSelect/Maps/test02"));
                host.Click(AppHost.Screen("TeamSize/Panel/2x2"));

                Assert.Equal("test02", Application.loadedLevelName);
                var observe = AppHost.app.maps["test02"].cameraPoints["Player1Observe"];
                Assert.Equal(new Vector3(observe.x, observe.y, observe.z), AppHost.app.cameraController.camera.transform.position);
                // Colors are compared via ToString. The selected map gets the green tint and the
                // unselected one white at 0.7 alpha.
                Assert.Equal(new Color(0.5f, 1, 0.5f, 0.5f).ToString(), AppHost.Screen("MapSelect/Maps/test02").GetComponent<Image>().color.ToString());
                Assert.Equal(new Color(1, 1, 1, 0.7f).ToString(), AppHost.Screen("MapSelect/Maps/classic").GetComponent<Image>().color.ToString());

                // Space restarts the application inside the same host; a new app reaches the home
                // screen within two frames.
                host.Key(KeyCode.Space);
                host.Frames(2);
                Assert.NotNull(AppHost.app);
                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
            }

            // A fresh host on the same prefs file restores the map and team size, including the
            // selected highlight.
            using (new AppHost(prefsFile: prefsFile))
            {
                Assert.Equal("test02", AppHost.app.trAppUser.selectedMap);
                Assert.Equal(2, AppHost.app.trAppUser.selectedTeamSize);
                Assert.Equal(new Color(0.5f, 1, 0.5f, 0.5f).ToString(), AppHost.Screen("TeamSize/Panel/2x2").GetComponent<Image>().color.ToString());
            }
            System.IO.File.Delete(prefsFile);
        }

        [Fact]
        public void ChestsAreChargedByTheButtonAndOnTheirOwn()
        {
            using (var host = new AppHost())
            {
                var user = AppHost.app.trAppUser;
                user.chestCount = 0;
                user.chestChargeTime = new DateTime(AppHost.app.dbMediator.serverTime).AddSeconds(100).Ticks;
                host.Frames(2);
                // A 100-second lead shows as 01:39 after two frames.
                Assert.Equal("01:39", AppHost.Text(AppHost.app.homeScreen, "Chests/ChargeTime"));

                // The charge button refills chests to 5 immediately and opens no window.
                host.Click(AppHost.Screen("Chests/ChargeButton"));
                Assert.Equal(5, user.chestCount);
                Assert.Null(AppHost.window);
                Assert.True(AppHost.Screen("Chests/Chests").gameObject.activeSelf);

                user.chestCount = 0;
                user.chestChargeTime = new DateTime(AppHost.app.dbMediator.serverTime).AddSeconds(1.2).Ticks;
                host.Frames(1);
                Assert.Equal("00:01", AppHost.Text(AppHost.app.homeScreen, "Chests/ChargeTime"));
                // With a 1.2 s lead, the chests refill to 5 by themselves within at most three
                // frames.
                host.FramesUntil(() => user.chestCount == 5, 3);
                Assert.False(AppHost.Screen("Chests/ChargeButton").gameObject.activeSelf);

                // Opening a chest is answered offline as well, with no reward.
                var answered = false;
                // The assert right after depends on the callback having run before OpenChest
                // returns.
                AppHost.app.dbMediator.OpenChest((reward, isGoldChest) => answered = reward == null && !isGoldChest);
                Assert.True(answered);
            }
        }

        [Fact]
        public void EscapeAsksToExitAndMessagesCloseWithOk()
        {
            using (var host = new AppHost())
            {
                host.Key(KeyCode.Escape);
                var exit = Assert.IsType<YesNoWindow>(AppHost.window);
                Assert.Equal("Exit confirm", AppHost.Text(exit, "Caption"));
                // While the exit dialog is open, a click on the battle button is not delivered.
                Assert.False(UnityEngine.EventSystems.PointerInput.Click(AppHost.Screen("PlayButtons/PvpBattleButton").gameObject));

                host.Click(exit.transform.Find("NoButton"));
                Assert.Null(AppHost.window);
                // Answering No closes the dialog without starting to quit.
                Assert.False(UnityEngine.PlayerLoop.isQuitting);

                // Both battle buttons open the same message window, and its Ok button closes it.
                foreach (var button in new[] { "PlayButtons/PvpBattleButton", "PlayButtons/PveBattleButton" })
                {
                    host.Click(AppHost.Screen(button));
                    var message = Assert.IsType<MessageWindow>(AppHost.window);
                    Assert.Equal("Нет подключения к серверу", AppHost.Text(message, "Description"));
                    host.Click(message.transform.Find("OkButton"));
                    Assert.Null(AppHost.window);
                }
            }
        }

        [Fact]
        public void SpaceRestartsTheApplication()
        {
            using (var host = new AppHost())
            {
                var first = AppHost.app;
                var homeScreen = first.homeScreen;

                host.Key(KeyCode.Space);
                host.Frames(2);

                // Unity objects compare equal to null through == once destroyed, which Assert.Null
                // would not detect. This shows the old app and its screen were torn down.
                Assert.True(first == null);
                Assert.True(homeScreen == null);
                Assert.NotNull(AppHost.app);
                Assert.Same(AppHost.app.homeScreen, ScreenManager.instance.currentScreen);
                // Exactly one root object named App remains after the restart.
                Assert.Single(UnityEngine.PlayerLoop.rootObjects, r => r.name == "App");
            }
        }
    }
}
