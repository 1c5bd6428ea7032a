/*
 * Drives one level through the shared Play helpers and the Host clock. Each test builds a fresh
 * game with Started or New inside a using block, so the game is disposed even when an assertion
 * throws. It then advances simulated time with Host.Run, or waits with Until, Heard and
 * RunUntilLogged, and checks scene objects, saved prefs, sounds and log lines. Every wait carries
 * a time limit, so a stalled game fails its assertion rather than hanging the run.
 */
using System;
using System.Linq;
using System.Threading;
using CoinRush.Components.GameComponents;
using CoinRush.Components.SegmentComponents;
using CoinRush.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CoinRush.Tests.Play;
using Object = UnityEngine.Object;

namespace CoinRush.Tests
{
    // A level played from the tap on the start menu to the next level.
    public class PlayLevelTests
    {
        [Fact]
        public void TapToPlayStartsTheRunWithItsSoundsHudAndTutorial()
        {
            using var game = Started();
            Host.Run(0.1f);
            // This is checked after only 0.1 s of play: the start menu is already gone, both
            // sounds have played and the tutorial HUD is up.
            Assert.True(!Game.Active("StartRunMenu") && Heard("StartLand") && Heard("CoinRoll") && Game.Active("TutorialHud"));
            Assert.Equal("等级 1", Text("LevelName"));
            // A straight segment must be logged as entered within 10 s, and the tutorial HUD must
            // then close within 4 s more.
            Assert.True(game.RunUntilLogged("++++Last Segment ::Straight", 10f) && Until(() => !Game.Active("TutorialHud"), 4f));
        }

        [Fact]
        public void DraggingTurnsTheCoinRampsJumpAndAcceleratorsSpeedItUp()
        {
            using var game = Started(3);
            // Heard waits up to 20 s for the jump sound, and the landing sound must follow it.
            Assert.True(Heard("Jump", 20f) && Heard("Land"));
            // A forward speed above 17 shows an accelerator has taken hold, and its reference must
            // then be released within 2 s.
            Assert.True(Until(() => Player.Body.velocity.z > 17f, 10f) && Until(() => Player.currentAccelerator == null, 2f));
            // Just after release the coin is still above 15, so speed does not drop at once; it
            // must ease below 10.5 within 2 s.
            Assert.True(Player.Body.velocity.z > 15f && Until(() => Player.Body.velocity.z < 10.5f, 2f));
            Steer(20f);
            Host.Run(0.3f);
            Host.PointerUp();
            Host.Run(0.3f);
            // After the pointer is released, the steering target is still 0.2 when compared to
            // three decimals, and the yaw ends between 10 and 18 degrees.
            Assert.Equal(0.2f, Player.targetRatio, 3);
            Assert.InRange(Player.transform.eulerAngles.y, 10f, 18f);
        }

        [Fact]
        public void EnteredSegmentsAreTrackedAndTheBarFollowsTheCoin()
        {
            using var game = Started();
            Assert.True(game.RunUntilLogged("Last Segment ::SideBlocks", 10f));
            Assert.True(Layout.CurrentSegmentIndex == 2 && Run.GetLastActiveSegment() == "SideBlocks");
            // With precision 1, both values are rounded to one decimal before they are compared,
            // so a bar at 0.43 passes against an expected 0.38 because both round to 0.4.
            Assert.Equal(Z / Layout.LevelSize, Find("Progress").GetComponent<Slider>().value, 1);
        }

        [Fact]
        public void CoinsSpawnOnSavedCellsAndTouchedOnesAreBanked()
        {
            using var game = Started();
            Host.Run(0.1f);
            // The array is kept for the end of the test: Unity's == makes a destroyed coin compare
            // equal to null, which is how the touched coin is counted.
            var coins = Object.FindObjectsOfType<CollectableCoin>();
            var spots = coins.Select(c => c.transform.position).ToList();
            Assert.InRange(spots.Count, 4, 6);
            // Every coin sits on one of three lanes at x −2, 0 or 2, and no two coins share a z.
            Assert.All(spots, p => Assert.Contains(p.x, new[] { -2f, 0f, 2f }));
            Assert.Equal(spots.Count, spots.Select(p => p.z).Distinct().Count());
            // The balance must rise within 10 s. A further 0.12 s is run before exactly one coin
            // is gone, one coin is saved and one is shown.
            Assert.True(Until(() => GameCurrencyManager.Instance.CurrentAmount > 0, 10f));
            Host.Run(0.12f);
            Assert.True(coins.Count(c => c == null) == 1 && GamePrefs.Currency.Get() == 1 && Text("Coins") == "1");
        }

        [Fact]
        public void NoCoinIsPlacedUnderAnObstacleEvenWhenItCoversEveryCell()
        {
            using var game = New();
            // This takes the first segment that has a SpawnArea, with inactive children included
            // in the search.
            var area = Layout.Layout.Select(s => s.GetComponentInChildren<SpawnArea>(true)).First(a => a != null);
            // A box tagged Enemy is raised one unit above the area and scaled 10 by 1 by 20 to
            // cover its cells.
            var block = new GameObject("Block", typeof(BoxCollider)) { tag = "Enemy" };
            block.transform.position = area.transform.position + Vector3.up;
            block.transform.localScale = new Vector3(10f, 1f, 20f);
            // Counted before spawning, so the later check shows whether SpawnPoints(3) added any
            // spawn points.
            int points = Object.FindObjectsOfType<SpawnPoint>().Length;
            // On a thread of its own, so that a spawn that never ends fails this test, not the run: the
            // stray thread stops on the next game's empty scene.
            var spawning = new Thread(() => { try { area.SpawnPoints(3); } catch (NullReferenceException) { } }) { IsBackground = true };
            spawning.Start();
            // Join returns false if spawning has not finished after 5 s, which fails the test.
            Assert.True(spawning.Join(TimeSpan.FromSeconds(5)));
            // An unchanged count means no spawn point was created under the block.
            Assert.Equal(points, Object.FindObjectsOfType<SpawnPoint>().Length);
        }

        [Fact]
        public void FinishingSavesTheNextLevelAndShowsTheCompletedMenu()
        {
            using var game = Started();
            // Heard waits 10 s for the confetti sound, and the jump, tunnel and register sounds
            // must follow it.
            Assert.True(Heard("Confetti", 10f) && Heard("Jump") && Heard("Tunnel") && Heard("EnterRegister"));
            // The completed menu must show within 20 s, with the landing and the post-level
            // location already logged.
            Assert.True(Shows("LevelCompletedMenu", 20f) && game.Logged("Performing Landing") && game.Logged("PSDK location reported: postLevel"));
            // The current level is saved as 1, the next one, and the highest completed level as 0,
            // the one just played.
            Assert.True(GamePrefs.GetCurrentLevel() == 1 && GamePrefs.GetHighestCompletedLevel() == 0);
        }

        [Fact]
        public void TheNextLevelButtonRollsThroughTheTunnelIntoTheNextLevel()
        {
            using var game = Started();
            Assert.True(Shows("LevelCompletedMenu", 30f));
            game.Tap("NextLevelButton");
            // The next level must start with its roll sound and reach the continue-run start
            // segment within 5 s.
            Assert.True(Heard("CoinRoll", 10f) && game.RunUntilLogged("Last Segment ::StartContinueRun", 5f));
            // None of the first-level screens come back, and the previous end segment's wall is
            // already off; the segment itself must be gone within 5 s.
            Assert.False(Game.Active("StartRunMenu") || Game.Active("TutorialHud") || Layout.PreviousEndSegment.Wall.activeSelf);
            Assert.True(Text("LevelName") == "等级 2" && Until(() => Layout.PreviousEndSegment == null, 5f));
        }

        [Fact]
        public void ALevelIsBuiltFromItsGeneratorInItsColourSchemeWithMovingPieces()
        {
            // The level is built without starting it, so layout, colours and materials are checked
            // before any play.
            using var game = New(3);
            // This is the scheme for level index 3, the same level that was built.
            var scheme = Layout.SchemeMap.GetScheme(3);
            Assert.InRange(Layout.Layout.Count, 7, 9);
            Assert.Contains(Layout.Layout, s => s.name == "Gate");
            // Equals compares colours exactly, so both the fog and the camera background must be
            // the scheme's own.
            Assert.True(RenderSettings.fogColor.Equals(scheme.FogColor) && Object.FindObjectOfType<Camera>().backgroundColor.Equals(scheme.BackgroundColor));
            Assert.Same(scheme.FloorMaterial, Find("Floor").GetComponent<MeshRenderer>().sharedMaterial);
            var slider = Find("Slider");
            Assert.Same(scheme.ObstacleMaterial, slider.GetComponent<MeshRenderer>().sharedMaterial);
            Assert.NotEqual(new Vector3(0f, -30f, 150f), Find("Backdrop").transform.localPosition);
            // The slider's position is taken before the start tap, so its movement can be seen
            // once play begins.
            var from = slider.transform.localPosition;
            game.Tap("StartRunMenu");
            // The moving pieces start only after the tap: within 20 s the handle's animator must
            // be on and the slider must have left its first place.
            Assert.True(Until(() => Find("Handle").GetComponent<Animator>().enabled && slider.transform.localPosition != from, 20f));
        }

        [Fact]
        public void AnObstacleLeftBehindOnTheCoinsLineFades()
        {
            using var game = Started();
            Past(61f, 10f);
            Steer(40f);
            Until(() => Player.transform.position.x > 1.5f, 2f);
            Host.PointerMove(new Vector2(540f, 960f));
            var gate = Find("GateRight").GetComponent<MeshRenderer>();
            // The right gate, left on the coin's line, must get a FadedObstacle within 2 s and
            // show an alpha of 0.2.
            Assert.True(Until(() => gate.GetComponent<FadedObstacle>() != null, 2f) && gate.material.color.a == 0.2f);
        }
    }
}
