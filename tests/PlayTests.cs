/*
 * Drives the game scene through GameRun scripts of taps, drags, collider touches, clicks and
 * waits, then checks scene objects, UI text, PlayerPrefs and captured output. Most tests start
 * from Playing, which passes the menu with a fixed seed so each level's layout of tiles, buttons
 * and chests is the same every time. Small helpers read the tower's signed turn, the ball's
 * height, live object counts and a floor's first tile. Each run is disposed by its using block and
 * ends with AssertNoException, so an error logged anywhere in the scenario fails the test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeepJump.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// The progress bar fills by one Step for each floor broken, which the tile test checks
        /// after its first floor.
        /// </summary>
        const float Step = 1f / 17f; // one floor of the scene's 17-floor levels

        /// <summary>The menu is up, the play area tapped and the ball hopping on the first floor.</summary>
        static GameRun Playing(int seed)
        {
            // The seed fixes the layout later asserts rely on; seed 1, for example, puts a
            // button-locked floor third, and seed 2 a chest floor third.
            GameRun run = GameRun.AtMenu(seed);
            // The half-second wait lets the menu close and the ball begin hopping before any
            // contact is scripted.
            run.Do("tap", "wait 0.5");
            return run;
        }

        /// <summary>
        /// DeltaAngle maps eulerAngles.y from 0..360 into -180..180, so a small left turn reads as
        /// -13.889 and not 346.111.
        /// </summary>
        static float PivotAngle => Mathf.DeltaAngle(0f, GameObject.Find("Pivot").transform.eulerAngles.y);
        static float BallY => Player.instance.transform.position.y;
        /// <summary>
        /// FindObjectsOfType returns only active objects, so hidden floors or cleared spikes drop
        /// out of the count.
        /// </summary>
        static int Count<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Length;
        static GameObject Tile(Floor floor, string child = null)
        {
            // Takes the first child of the floor's Visual/tiles; passing "Active" or "Inactive"
            // selects that state object under it instead.
            Transform tile = floor.transform.Find("Visual").Find("tiles").GetChild(0);
            return child == null ? tile.gameObject : tile.Find(child).gameObject;
        }

        [Fact]
        public void TapHidesTheMenuShowsTheChestsAndReportsTheStart()
        {
            using (GameRun run = GameRun.AtMenu())
            {
                var console = new StringWriter();
                // Console output is redirected before the tap so the analytics line the tap prints
                // lands in this writer.
                Console.SetOut(console);
                Assert.True(GameRun.Find<Canvas>("canvasMain").enabled);
                Assert.True(GameRun.Find<Image>("imgBestIcon").enabled);

                run.Do("tap", "wait 0.5");

                Assert.False(GameRun.Find<Canvas>("canvasMain").enabled);
                Assert.False(GameRun.Find<Image>("imgBestIcon").enabled);
                Assert.Equal(1f, GameRun.Find<CanvasGroup>("chests").alpha);
                // The start of the first level is reported as level=1.
                Assert.Contains("[Services] Analytics: level_start level=1", console.ToString());
                run.AssertNoException();
            }
        }

        [Fact]
        public void DragTurnsTheTowerSpinsTheBallAndShiftsTheBackground()
        {
            using (GameRun run = Playing(1))
            {
                run.Do("drag 60", "wait 0.3");

                // Six frames of 10 px on a 1080 px screen: rot = -(10 / 1080 * 1000) * 0.25 each.
                Assert.Equal(-13.889f, PivotAngle, 2);
                Transform mesh = GameObject.Find("Skins").transform.GetChild(0).Find("mesh");
                // The ball's mesh turns twice the tower's angle with the opposite sign: -2 ×
                // -13.889 = 27.778.
                Assert.Equal(27.778f, mesh.localEulerAngles.z, 2);
                // The background moves 0.005 of the turn: -13.889 × 0.005 = -0.0694.
                Assert.Equal(-0.0694f, GameObject.Find("content_dynamic").transform.localPosition.x, 3);
                run.AssertNoException();
            }
        }

        [Fact]
        public void DragsBelowTheThresholdAreIgnored()
        {
            using (GameRun run = Playing(1))
            {
                // 7 px over six frames is 1.167 px a frame, giving 1.167 / 1080 × 1000 × 0.25 =
                // 0.27, under the 0.3 threshold, so the tower does not move.
                run.Do("drag 7");
                Assert.Equal(0f, PivotAngle, 3);
                // 8 px over six frames is just past rotMin 0.3 a frame.
                run.Do("drag 8");
                Assert.Equal(-1.852f, PivotAngle, 2);
                // A reverse drag of 60 px adds +13.889, so -1.852 + 13.889 = 12.037.
                run.Do("drag -60");
                Assert.Equal(12.037f, PivotAngle, 2);
                run.AssertNoException();
            }
        }

        [Fact]
        public void TileBreaksTheFloorScoresAndGeneratesHazardsWhileAPlatformOnlyBounces()
        {
            using (GameRun run = Playing(1))
            {
                Floor first = Game_Controller.instance.Get_ActiveFloor();
                // Fifteen floors are live at the start; breaking one brings the count to 16 as a
                // new floor is generated.
                Assert.Equal(15, Count<Floor>());

                // A tile under the ball's lower collider breaks that floor, scores 1, shows a "+1"
                // pop and moves play to the next floor.
                run.Do("touch collDown collTile", "wait 0.1");

                Assert.Equal("1", GameRun.Text("txtScore"));
                Assert.Equal("+1", GameRun.Find<TextMesh>("score3D0").text);
                Assert.False(Tile(first).activeSelf);
                Floor next = Game_Controller.instance.Get_ActiveFloor();
                Assert.NotSame(first, next);
                Assert.True(Tile(next, "Active").activeSelf);
                Assert.Equal(16, Count<Floor>());
                run.Do("wait 0.4");
                Assert.Equal(Step, GameRun.Find<Image>("imgProgressBar").fillAmount, 3);
                // With seed 1, breaking the first floor generates between 3 and 7 spikes plus a
                // short wall on the floors ahead.
                Assert.InRange(Count<Spike>(), 3, 7);
                Assert.NotNull(GameObject.Find("ShortWall(Clone)"));

                // A platform contact only bounces: the ball is at the floor, then rises above 0.2
                // with no score, no floor change and no progress.
                run.Do("touch collDown collPlatform");
                Assert.True(BallY < 0.05f);
                run.Do("wait 0.3");
                Assert.True(BallY > 0.2f);
                Assert.Equal("1", GameRun.Text("txtScore"));
                Assert.Same(next, Game_Controller.instance.Get_ActiveFloor());
                Assert.True(Tile(next).activeSelf);
                Assert.Equal(16, Count<Floor>());
                Assert.Equal(Step, GameRun.Find<Image>("imgProgressBar").fillAmount, 3);
                run.AssertNoException();
            }
        }

        [Fact]
        public void FourPerfectsRunPerfectModeOverFourFloors()
        {
            using (GameRun run = Playing(2))
            {
                // A perfect scores 2 instead of 1 and shows the x2 marker, a splash and the
                // perfect sprite.
                run.Do("touch collDown collPerfect");
                Assert.Equal("2", GameRun.Text("txtScore"));
                Assert.True(GameRun.Find<SpriteRenderer>("x2_0").enabled);
                Assert.NotNull(GameObject.Find("PerfectSplash(Clone)"));
                Assert.True(GameRun.Find<SpriteRenderer>("spPerfect").color.a > 0.9f);

                // After three perfects in a row the spikes are still there.
                run.Do("wait 0.1", "touch collDown collPerfect", "wait 0.1", "touch collDown collPerfect", "wait 0.1");
                Assert.True(Count<Spike>() > 0);
                // The fourth perfect starts perfect mode: 4 × 2 = 8 points, every spike cleared,
                // the next floors turned to angle 0 and drags ignored.
                run.Do("touch collDown collPerfect", "wait 0.6");
                Assert.Equal("8", GameRun.Text("txtScore"));
                Assert.Equal(0, Count<Spike>());
                for (int i = 0; i < 3; i++)
                    Assert.Equal(0f, Mathf.DeltaAngle(0f, Game_Controller.instance.Get_Floor(i).transform.eulerAngles.y), 2);
                run.Do("drag 60");
                Assert.Equal(0f, PivotAngle, 3);

                // The next landing stops the ball; it rides down the flattened floors.
                run.Do("touch collDown collPerfect", "wait 0.3");
                Assert.Equal(0f, BallY);
                run.Do("touch collDown collPerfect", "wait 0.1");
                Assert.Equal(0f, BallY);
                Assert.Equal(0, Count<Spike>());

                // The fourth floor of the run ends it: the ball hops and hazards come back.
                run.Do("touch collDown collPerfect", "wait 0.3");
                Assert.True(BallY > 0.1f);
                Assert.Equal("14", GameRun.Text("txtScore"));
                run.Do("touch collDown collPerfect", "wait 0.1");
                Assert.True(Count<Spike>() > 0);
                run.Do("drag 60");
                Assert.NotEqual(0f, PivotAngle);
                run.AssertNoException();
            }
        }

        [Fact]
        public void PerfectModeNeedsFourUnbrokenPerfectsAndRoomBeforeTheFinish()
        {
            // A plain tile between perfects starts the count again.
            using (GameRun run = Playing(2))
            {
                // Three perfects, a tile and a perfect give 3 × 2 + 1 + 2 = 9, and the spikes stay
                // because the tile reset the streak.
                run.Land("collPerfect", 3);
                run.Land("collTile");
                run.Land("collPerfect");
                Assert.Equal("9", GameRun.Text("txtScore"));
                Assert.True(Count<Spike>() > 0);
                run.AssertNoException();
            }
            // A platform bounce does not.
            using (GameRun run = Playing(2))
            {
                run.Land("collPerfect", 3);
                run.Land("collPlatform");
                run.Land("collPerfect");
                Assert.Equal(0, Count<Spike>());
                run.AssertNoException();
            }
            // The fourth perfect must come before floor 17 - 4 = 13 is reached.
            using (GameRun run = Playing(2))
            {
                // After 9 tiles the four perfects fall on floors 10 to 13 and perfect mode starts;
                // after 10 tiles they fall on 11 to 14 and it does not.
                run.Land("collTile", 9);
                run.Land("collPerfect", 4);
                Assert.Equal(0, Count<Spike>());
                run.AssertNoException();
            }
            using (GameRun run = Playing(2))
            {
                run.Land("collTile", 10);
                run.Land("collPerfect", 4);
                Assert.True(Count<Spike>() > 0);
                run.AssertNoException();
            }
        }

        [Fact]
        public void ButtonUnlocksALockedFloor()
        {
            using (GameRun run = Playing(1))
            {
                // With seed 1 the third floor is locked: its tile shows as inactive and its lock
                // is visible.
                run.Do("touch collDown collTile", "wait 0.5", "touch collDown collTile", "wait 0.5");
                Floor floor = Game_Controller.instance.Get_ActiveFloor();
                Assert.True(floor.Has_Button());
                Assert.False(Tile(floor, "Active").activeSelf);
                Assert.True(floor.transform.Find("Visual").Find("lock").gameObject.activeSelf);

                // Tile and perfect touches on a locked floor do nothing; the score stays at 2 and
                // the touch reports a disabled collider.
                run.Do("touch collDown collTile", "touch collDown collPerfect");
                Assert.Equal("2", GameRun.Text("txtScore"));
                Assert.Contains("touch: no contact, a collider is disabled", run.Output.ToString());

                // The button unlocks the floor and clears the spikes, after which its tile breaks
                // and scores normally.
                run.Do("touch collDown collButton", "wait 0.5");
                Assert.True(Tile(floor, "Active").activeSelf);
                Assert.False(Tile(floor, "Inactive").activeSelf);
                Assert.Equal(0, Count<Spike>());
                run.Do("touch collDown collTile", "wait 0.5");
                Assert.Equal("3", GameRun.Text("txtScore"));
                Assert.NotSame(floor, Game_Controller.instance.Get_ActiveFloor());
                run.AssertNoException();
            }
        }

        [Fact]
        public void ContactsThatDoNotScore()
        {
            using (GameRun run = Playing(1))
            {
                // A hole within 0.3 s of a bounce is a bounce too.
                run.Do("touch collDown collPlatform", "touch collDown collTile", "wait 0.1");
                Assert.Equal("0", GameRun.Text("txtScore"));
                run.Do("wait 0.3", "touch collDown collTile", "wait 0.5", "touch collDown collTile", "wait 0.5");
                Assert.Equal("2", GameRun.Text("txtScore"));

                // The button works once.
                run.Do("touch collDown collButton", "wait 0.5");
                // Only output written after this point is searched, so the first button press's
                // messages cannot satisfy the check.
                int before = run.Output.ToString().Length;
                run.Do("touch collDown collButton");
                Assert.Contains("touch: no contact", run.Output.ToString().Substring(before));
                run.AssertNoException();
            }
        }

        [Fact]
        public void ChestFliesToTheCounterAndItsRewardLeadsToTheLevelPassedScreen()
        {
            using (GameRun run = Playing(2))
            {
                // With seed 2 the chest sits on the third floor; breaking it detaches the chest
                // and lifts it above 0.5.
                run.Land("collTile", 2);
                Chest chest = UnityEngine.Object.FindObjectsOfType<Chest>()[0];
                Assert.Null(GameObject.Find("chestSlot1"));
                run.Do("touch collDown collTile", "wait 0.4");
                Assert.Null(chest.transform.parent);
                Assert.True(chest.transform.position.y > 0.5f);
                // After 0.7 s more the chest object is destroyed and exactly one counter slot has
                // appeared.
                run.Do("wait 0.7");
                Assert.True(chest == null);
                Assert.NotNull(GameObject.Find("chestSlot1"));
                Assert.Null(GameObject.Find("chestSlot2"));

                // 2 + 1 + 14 = 17 floors broken, which reaches the finish.
                run.Land("collTile", 14);
                run.Do("touch collDown collFinish", "wait 2.5");
                Assert.True(GameRun.Find<Canvas>("canvasChestReward").enabled);
                // The reward canvas shows +10 while the level-passed text stays hidden; after a
                // second the coin count reads 20 in both the UI and PlayerPrefs.
                Assert.Equal("+10", GameRun.Text("txtChestCoins"));
                Assert.False(GameRun.Shown("txtLevelPassed"));
                run.Do("wait 1");
                Assert.Equal("20", GameRun.Text("txtCoin"));
                Assert.Equal(20, PlayerPrefs.GetInt("gameplay.coin"));

                // Confirming the reward hides it, shows the passed level and the next button, and
                // empties the chest slot.
                run.Do("click btnChestOK", "wait 1");
                Assert.False(GameRun.Find<Canvas>("canvasChestReward").enabled);
                Assert.True(GameRun.Shown("txtLevelPassed"));
                Assert.Equal("1", GameRun.Text("txtLevelPassed"));
                Assert.True(GameRun.Shown("txtNext"));
                Assert.Null(GameObject.Find("chestSlot1"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void ChestRewardCannotBeSkippedAndClosesByItself()
        {
            using (GameRun run = Playing(2))
            {
                run.Land("collTile", 17);
                // Two seconds after the finish the OK button is still disabled, so the click is
                // refused and the coins still read 10.
                run.Do("touch collDown collFinish", "wait 2", "click btnChestOK", "wait 0.5");
                Assert.Contains("click btnChestOK: the button is disabled", run.Output.ToString());
                Assert.True(GameRun.Find<Canvas>("canvasChestReward").enabled);
                Assert.Equal("10", GameRun.Text("txtCoin"));

                // The reward closes without input, adds its coins to reach 20 and saves level 2.
                run.Do("wait 5");
                Assert.False(GameRun.Find<Canvas>("canvasChestReward").enabled);
                Assert.True(GameRun.Shown("txtLevelPassed"));
                Assert.Equal(20, PlayerPrefs.GetInt("gameplay.coin"));
                Assert.Equal(2, PlayerPrefs.GetInt("gameplay.level"));
                run.AssertNoException();
            }
        }
    }
}
