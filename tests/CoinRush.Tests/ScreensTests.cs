/*
 * Checks the menus and popups around play: the Escape key as the back key, the quit prompt, pause,
 * settings saved to prefs, the first-launch privacy panel, the loading bar, the rating popup and
 * the no-connection message. Each test builds a Game in a using block, presets prefs through its
 * setup delegate, taps buttons by name and reads active objects, prefs and log lines. RateUsDue
 * and OpenSettings are shared paths into the rating popup and the settings screen.
 */
using CoinRush.Components;
using CoinRush.Data;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace CoinRush.Tests
{
    public class ScreensTests
    {
        private static void Back()
        {
            // Escape is sent and one frame is run, so the back handler's result is visible to the
            // next check.
            Host.KeyDown(KeyCode.Escape);
            Host.Frame();
        }

        private static Game NewGame(int ratePoints = 0)
        {
            // The rate points are written before launch and default to 0.
            return new Game(g => PlayerPrefs.SetInt("psdk_rate_us_points", ratePoints));
        }

        // The third completed level of an install is the PSDK's point to ask for a rating.
        private static Game RateUsDue()
        {
            // Presetting two points makes the level played here the third.
            var game = NewGame(2);
            game.Tap("StartRunMenu");
            // The wait is up to 60 s, long enough for a whole level, for the rating HUD to appear.
            Assert.True(Host.RunUntil(() => Game.Active("RateUsHud"), 60f));
            return game;
        }

        private static void OpenSettings(Game game)
        {
            game.Tap("StartRunMenu");
            // The settings button is reached through the pause screen, so a run is started first.
            game.Tap("PauseButton");
            game.Tap("SettingsButton");
        }

        [Fact]
        public void BackAsksToQuitOnTheStartMenuAndPausesAndResumesInGame()
        {
            using (var game = NewGame())
            {
                // On the start menu, back opens the quit prompt and a second back closes it.
                Back();
                Assert.True(Game.Active("QuitHud"));
                Back();
                Assert.False(Game.Active("QuitHud"));

                game.Tap("StartRunMenu");
                Host.Run(1f);
                // During a run, back pauses and sets the time scale to 0; a second back resumes at
                // 1.
                Back();
                Assert.True(Game.Active("PauseHud"));
                Assert.Equal(0f, Time.timeScale);
                Back();
                Assert.False(Game.Active("PauseHud"));
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void BackOverTheStartMenuClosesTheSkinsScreenOnly()
        {
            using (var game = NewGame())
            {
                Host.Run(1f);
                game.Tap("SkinsButton");
                // With the shop open, back closes only the shop and does not also open the quit
                // prompt.
                Back();
                Assert.False(Game.Active("SkinsScreen"));
                Assert.False(Game.Active("QuitHud"));
            }
        }

        [Fact]
        public void BackOnTheFailedMenuRetries()
        {
            using (var game = NewGame())
            {
                game.Tap("StartRunMenu");
                Host.Run(1f);
                // A held drag from x 540 to x 1080 must bring up the failed menu within 20 s; the
                // pointer is released before back is pressed.
                Host.PointerDown(new Vector2(540f, 1000f));
                Host.Frame();
                Host.PointerMove(new Vector2(1080f, 1000f));
                Assert.True(Host.RunUntil(() => Game.Active("LevelFailedMenu"), 20f));
                Host.PointerUp();
                // Back on the failed menu works as retry and returns to the start menu within 5 s.
                Back();
                Assert.True(Host.RunUntil(() => Game.Active("StartRunMenu"), 5f));
                Assert.False(Game.Active("LevelFailedMenu"));
            }
        }

        [Fact]
        public void TheQuitPromptLeavesThroughTheChannelOrCloses()
        {
            using (var game = NewGame())
            {
                Back();
                // No closes the prompt. After a second back, yes logs the channel exit dialog and
                // asks the host to quit.
                game.Tap("QuitNoButton");
                Assert.False(Game.Active("QuitHud"));
                Back();
                game.Tap("QuitYesButton");
                Assert.True(game.Logged("Channel client: exit dialog"));
                Assert.True(Host.QuitRequested);
            }
        }

        [Fact]
        public void SettingsMuteAndSaveAndShowTheSavedState()
        {
            using (var game = NewGame())
            {
                OpenSettings(game);
                // One tap on each button turns sound and haptics off in prefs and mutes the
                // effects source; a second tap on sound undoes both.
                game.Tap("SoundButton");
                game.Tap("HapticsButton");
                Assert.Equal(0, PlayerPrefs.GetInt("is_sound_enabled"));
                Assert.Equal(0, PlayerPrefs.GetInt("is_haptics_enabled"));
                Assert.True(SoundManager.Instance.sfxSource.mute);
                game.Tap("SoundButton");
                Assert.False(SoundManager.Instance.sfxSource.mute);
                Assert.Equal(1, PlayerPrefs.GetInt("is_sound_enabled"));
            }
            // A new launch with haptics saved as off must open settings showing the off state, so
            // the screen reads the saved value.
            using (var game = new Game(g => PlayerPrefs.SetInt("is_haptics_enabled", 0)))
            {
                OpenSettings(game);
                Assert.True(LevelInterfaceManager.Instance.SettingsMenu.GetComponent<SettingsScreen>().hapticsButton.offState.activeInHierarchy);
            }
        }

        [Fact]
        public void PrivacyShowsAfterThreeSecondsOnFirstLaunchOnly()
        {
            using (NewGame())
            {
                // The panel is still hidden at 2 s and must show by 3.5 s.
                Host.Run(2f);
                Assert.False(Game.Active("PrivacyPanel"));
                Assert.True(Host.RunUntil(() => Game.Active("PrivacyPanel"), 1.5f));
            }
            // With a Privacy value already saved, nothing shows within 4 s.
            using (new Game(g => PlayerPrefs.SetString("Privacy", "ture")))
            {
                Host.Run(4f);
                Assert.False(Game.Active("PrivacyPanel"));
            }
        }

        [Fact]
        public void TheSettingsLinksOpenTheirAddresses()
        {
            using (var game = NewGame())
            {
                OpenSettings(game);
                // Each link tap is logged as an OpenURL call with its address.
                game.Tap("AboutButton");
                game.Tap("PrivacyPolicyButton");
                Assert.True(game.Logged("Application.OpenURL: http://www.yeekoogame.com/about/show.php?lang=cn&id=220"));
                Assert.True(game.Logged("Application.OpenURL: https://example.com/privacy"));
            }
        }

        [Fact]
        public void RateUsAfterALevelAnswersThePsdkThenShowsTheCompletedMenu()
        {
            using (var game = RateUsDue())
            {
                // Rating logs the user-shown event and the levelCompleted location with the result
                // rate, and the completed menu is active afterwards.
                game.Tap("RateButton");
                Assert.True(game.Logged("PSDK rate us: shown by the user"));
                Assert.True(game.Logged("popUpLocation=levelCompleted, popupResult=rate"));
                Assert.True(Game.Active("LevelCompletedMenu"));
            }
        }

        [Fact]
        public void RateUsOpenedFromAButtonClosesWithoutTheCompletedMenu()
        {
            using (var game = NewGame())
            {
                OpenSettings(game);
                // When the popup is opened from settings, "later" is logged and the completed menu
                // stays hidden.
                game.Tap("RateUsButton");
                game.Tap("RateLaterButton");
                Assert.True(game.Logged("popupResult=later"));
                Assert.False(Game.Active("LevelCompletedMenu"));
            }
        }

        [Fact]
        public void TheLoadingBarRunsToFullThenTheGameOpens()
        {
            using (var game = NewGame())
            {
                // Scene 0 of the build list is loaded, which must bring up LoadMainMenu within 1
                // s.
                SceneManager.LoadScene(0);
                Assert.True(Host.RunUntil(() => Game.Active("LoadMainMenu"), 1f));
                Text text = null;
                // Every root is scanned, and the last one named LoadMainMenu supplies its Text
                // child.
                foreach (var root in Host.SceneObjects())
                    text = root.name == "LoadMainMenu" ? root.transform.Find("Text").GetComponent<Text>() : text;
                // The bar's text must reach 100 % within 30 s.
                Assert.True(Host.RunUntil(() => text.text == "加载中 100%", 30f));
                // Unity's == reports a destroyed object as null, so this waits for the loading
                // text to be torn down and for a RunManager to exist.
                Assert.True(Host.RunUntil(() => text == null && RunManager.Instance != null, 5f));
            }
        }

        [Fact]
        public void WithNoConnectionRatingShowsTheMessageWhichBackClosesFirst()
        {
            using (var game = RateUsDue())
            {
                // The connection is dropped after the popup is up, so only the rate tap meets it.
                Host.InternetReachable = false;
                game.Tap("RateButton");
                Assert.True(Game.Active("NoInternetMessage"));
                // Back closes the message first and leaves the completed menu underneath.
                Back();
                Assert.False(Game.Active("NoInternetMessage"));
                Assert.True(Game.Active("LevelCompletedMenu"));
            }
        }

        [Fact]
        public void TheNoInternetMessageClosesByItsButton()
        {
            using (var game = NewGame())
            {
                // The message is shown directly through the NetworkCheck singleton.
                SingletonCreate<NetworkCheck>.Instance.ShowNoInternetConnectionMessage();
                game.Tap("NoInternetCloseButton");
                Assert.False(Game.Active("NoInternetMessage"));
                // Once the button has closed the message, back no longer stops at it and opens the
                // quit prompt.
                Back();
                Assert.True(Game.Active("QuitHud"));
            }
        }

        [Fact]
        public void NoTutorialHintAfterTheFirstLevel()
        {
            // The current level is saved as 1, the value that finishing the first level leaves.
            using (var game = new Game(g => GamePrefs.SetCurrentLevel(1)))
            {
                game.Tap("StartRunMenu");
                // RunUntil returns false if the tutorial HUD never shows within 1 s.
                Assert.False(Host.RunUntil(() => Game.Active("TutorialHud"), 1f));
            }
        }
    }
}
