using System.Collections.Generic;
using DeepJump.Host;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeepJump.Tests
{
    public class LevelEndTests
    {
        /// <summary>A launch at that level, with the menu up and no daily reward.</summary>
        static GameRun AtLevel(int level)
        {
            GameRun run = GameRun.AtMenu();
            // The level is set before Restart, whose Quit saves PlayerPrefs, so the new launch
            // starts at that level; it is the same day as AtMenu's launch, so no daily reward is
            // shown.
            PlayerPrefs.SetInt("gameplay.level", level);
            run.Restart();
            run.Do("wait 3");
            return run;
        }

        /// <summary>
        /// Reached through FinishScene's transform rather than GameObject.Find, so a lock whose
        /// object is inactive is still found and can be checked.
        /// </summary>
        static Transform Lock(int i) => GameObject.Find("FinishScene").transform.Find("lock" + i);

        /// <summary>
        /// The percent text has the form "11% 完成"; the replay text and restart button are up and
        /// the second-chance panel is not.
        /// </summary>
        static void AssertFailScreen(string percent)
        {
            Assert.Equal(percent + "% 完成", GameRun.Text("txtPercent"));
            Assert.True(GameRun.Shown("txtPercent") && GameRun.Shown("txtReplay") && GameRun.Active("btnRestart"));
            Assert.False(GameRun.Active("secondChance"));
        }

        static void AssertSecondChance()
        {
            Assert.True(GameRun.Shown("txtContinue") && GameRun.Shown("txtSkip"));
            Assert.Equal("继续", GameRun.Text("txtContinue"));
            Assert.False(GameRun.Shown("txtPercent") || GameRun.Active("btnRestart"));
        }

        [Fact]
        public void DyingBelowAThirdShowsTheFailScreenAndReplayReturnsToTheMenu()
        {
            using (var run = GameRun.AtMenu())
            {
                run.Do("tap", "wait 0.5");
                run.Land("collTile", 2);
                // Two floors give 11%, under a third, so the fail screen comes at once; the best
                // becomes 2, and the 10 coins are the first day's reward.
                run.Do("touch collBody Spike", "wait 0.5");

                AssertFailScreen("11");
                Assert.Equal(2, PlayerPrefs.GetInt("gameplay.best"));
                Assert.Equal(10, PlayerPrefs.GetInt("gameplay.coin"));

                run.Do("click btnRestart", "wait 1");
                Assert.True(GameRun.Find<Canvas>("canvasMain").enabled);
                Assert.False(GameRun.Shown("txtPercent") || GameRun.Active("btnRestart"));
                Assert.Equal("2", GameRun.Text("txtScore"));
                Assert.Equal("1", GameRun.Text("txtLevelCurrent"));
                Assert.Equal(0f, GameRun.Find<Image>("imgProgressBar").fillAmount);

                // A new run's score starts over: one landing shows 1, not the best of 2.
                run.Do("tap", "wait 0.5", "touch collDown collTile", "wait 0.5");
                Assert.Equal("1", GameRun.Text("txtScore"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void AboveAThirdContinueWatchesAVideoAndResumesTheLevelOnceATry()
        {
            using (var run = GameRun.AtMenu())
            {
                run.Do("tap", "wait 0.5");
                run.Land("collTile", 6);
                // Six floors are past a third of the level, so the second chance is offered
                // instead of the fail screen.
                run.Do("touch collBody Spike", "wait 0.5");
                AssertSecondChance();

                int videos = RewardedVideo.PlayedCount;
                // The send command delivers the video's completion to UI_Controller; one more
                // video counts as played and the panel closes.
                run.Do("click btnContinue", "send UI_Controller videoCallBack", "wait 1");
                Assert.Equal(videos + 1, RewardedVideo.PlayedCount);
                Assert.False(GameRun.Active("secondChance") || GameRun.Shown("txtPercent"));

                // Resuming keeps the score, so one more floor makes 7, and the level stays 1.
                run.Land("collTile", 1);
                Assert.Equal("7", GameRun.Text("txtScore"));
                Assert.Equal("1", GameRun.Text("txtLevelCurrent"));

                // A second death in the same try gets no offer, even at 41%.
                run.Do("touch collBody Spike", "wait 0.5");
                AssertFailScreen("41");

                // After a restart, a new try that reaches six floors is offered the second chance
                // again.
                run.Do("click btnRestart", "wait 1", "tap", "wait 0.5");
                run.Land("collTile", 6);
                run.Do("touch collBody Spike", "wait 0.5");
                AssertSecondChance();
                run.AssertNoException();
            }
        }

        [Fact]
        public void FinishOpensTheLevelsLockLevelsUpAndShowsTheLevelPassed()
        {
            using (var run = GameRun.AtMenu())
            {
                run.Do("tap", "wait 0.5");
                run.Land("collTile", Scene.LevelFloors);
                Assert.True(GameRun.Active("FinishScene") && GameRun.Active("jail"));
                for (int i = 1; i <= 3; i++) Assert.True(Lock(i).gameObject.activeSelf);

                // The finish touch saves level 2 and opens only the first lock; passing level 1
                // neither unlocks skin.2 nor prepares a bonus level.
                run.Do("touch collDown collFinish", "wait 2");
                Assert.Equal(2, PlayerPrefs.GetInt("gameplay.level"));
                Assert.False(Lock(1).Find("content").gameObject.activeSelf);
                Assert.True(Lock(2).Find("content").gameObject.activeSelf);
                Assert.Equal(0, PlayerPrefs.GetInt("skin.2"));
                Assert.False(Game_Controller.instance.prepareForBonusLvl);

                // 7.5 s after the finish touch, the pass screen names the level just passed, 1,
                // not the saved 2.
                run.Do("wait 5.5");
                Assert.Equal("关卡", GameRun.Text("txtLevelPassTitle"));
                Assert.Equal("1", GameRun.Text("txtLevelPassed"));
                Assert.True(GameRun.Shown("txtLevelPassed") && GameRun.Shown("txtNext") && GameRun.Active("btnNext"));
                Assert.Equal("下一关", GameRun.Text("txtNext"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void NextJumpsDownAndTheMenuShowsTheNextLevel()
        {
            using (var run = GameRun.AtMenu())
            {
                run.PassLevel();
                run.Do("wait 7.5");
                // Next starts the jump down and hides itself; 3 s later FinishScene is gone and
                // the menu shows levels 2 and 3.
                run.Do("click btnNext", "wait 0.2");
                Assert.True(GameRun.Find<JumpDownScene>("JumpDownScene").enabled);
                Assert.False(GameRun.Active("btnNext"));

                run.Do("wait 3");
                Assert.False(GameRun.Find<JumpDownScene>("JumpDownScene").enabled);
                Assert.False(GameRun.Active("FinishScene"));
                Assert.True(GameRun.Find<Canvas>("canvasMain").enabled);
                Assert.Equal("2", GameRun.Text("txtLevelCurrent"));
                Assert.Equal("3", GameRun.Text("txtLevelNext"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void AfterASkinLevelTheBonusLevelPaysTwoCoinsAFloorWithTwoBalls()
        {
            using (var run = AtLevel(3))
            {
                // Passing level 3, the level of the third lock, unlocks and selects skin.2, and
                // Next then leads into the bonus level.
                run.PassLevel();
                run.Do("wait 7.5");
                Assert.Equal(1, PlayerPrefs.GetInt("skin.2"));
                Assert.Equal("skin.2", PlayerPrefs.GetString("Skins.current"));
                Assert.Equal("3", GameRun.Text("txtLevelPassed"));
                int coins = PlayerPrefs.GetInt("gameplay.coin");

                // In bonus mode the ball is doubled, the level number is blank and the menu canvas
                // is off.
                run.Do("click btnNext", "wait 3");
                Assert.True(Game_Controller.instance.bonusMode);
                Assert.Equal(2, Player.instance.GetSkinsGO().Count);
                Assert.Equal("", GameRun.Text("txtLevelCurrent"));
                Assert.False(GameRun.Find<Canvas>("canvasMain").enabled);

                // Each bonus floor pays 2 coins, saved and shown at once: three floors add 6.
                run.Land("collTile", 3);
                Assert.Equal(coins + 6, PlayerPrefs.GetInt("gameplay.coin"));
                Assert.Equal((coins + 6).ToString(), GameRun.Text("txtCoin"));

                // The bonus level ends on its last floor without a finish touch, having paid 2
                // coins a floor, and the second ball is gone.
                run.Land("collTile", Scene.LevelFloors - 3);
                run.Do("wait 1");
                Assert.Equal(coins + 2 * Scene.LevelFloors, PlayerPrefs.GetInt("gameplay.coin"));
                Assert.Equal("通关", GameRun.Text("txtLevelPassTitle"));
                Assert.Equal("奖金", GameRun.Text("txtLevelPassed"));
                Assert.True(GameRun.Shown("txtNext") && GameRun.Active("btnNext"));
                Assert.Single(Player.instance.GetSkinsGO());
                Assert.False(Game_Controller.instance.bonusMode);

                // The bonus level counts as no level of its own: Next leads to the menu at level
                // 4.
                run.Do("click btnNext", "wait 3");
                Assert.True(GameRun.Find<Canvas>("canvasMain").enabled);
                Assert.Equal("4", GameRun.Text("txtLevelCurrent"));
                Assert.Single(Player.instance.GetSkinsGO());
                run.AssertNoException();
            }
        }

        [Fact]
        public void SecondChanceNeedsMoreThanAThirdAndSkipTimerOrVideoFailShowTheFailScreen()
        {
            using (var run = GameRun.AtMenu())
            {
                string[] replay = { "click btnRestart", "wait 1", "tap", "wait 0.5" };
                run.Do("tap", "wait 0.5");
                // Five floors give 29%, under a third, so no offer is made.
                run.Land("collTile", 5);
                run.Do("touch collBody Spike", "wait 0.5");
                AssertFailScreen("29");

                run.Do(replay);
                run.Land("collTile", 6);
                run.Do("touch collBody Spike", "wait 0.5");
                AssertSecondChance();
                // The offer is still up 3.8 s after the spike and has become the fail screen by
                // 4.2 s, at 35% for six floors.
                run.Do("wait 3.3");
                AssertSecondChance();
                run.Do("wait 0.4");
                AssertFailScreen("35");

                run.Do(replay);
                run.Land("collTile", 6);
                // Skip brings the fail screen at once.
                run.Do("touch collBody Spike", "wait 0.5", "click btnSkip");
                AssertFailScreen("35");

                run.Do(replay);
                run.Land("collTile", 6);
                // A failed video also brings the fail screen, and it still stands 4 s later.
                run.Do("touch collBody Spike", "wait 0.5", "send UI_Controller videoCallBackFail");
                AssertFailScreen("35");
                run.Do("wait 4");
                AssertFailScreen("35");
                run.AssertNoException();
            }
        }

        [Fact]
        public void LocksFollowTheLevelsPlaceInItsGroup()
        {
            using (var run = AtLevel(2))
            {
                run.Do("tap", "wait 0.5");
                // Starting from level 2, the first lock is already gone.
                run.Land("collTile", Scene.LevelFloors);
                Assert.False(Lock(1).gameObject.activeSelf);
                Assert.True(Lock(2).gameObject.activeSelf && Lock(3).gameObject.activeSelf);

                // Only what is printed after this point is searched.
                int printed = run.Output.ToString().Length;
                // The second finish touch finds no contact, so the level is passed only once,
                // going from 2 to 3; the second lock opens, and there is still no skin.2.
                run.Do("touch collDown collFinish", "touch collDown collFinish", "wait 2");
                Assert.Contains("touch: no contact", run.Output.ToString().Substring(printed));
                Assert.Equal(3, PlayerPrefs.GetInt("gameplay.level"));
                Assert.False(Lock(2).Find("content").gameObject.activeSelf);
                Assert.Equal(0, PlayerPrefs.GetInt("skin.2"));
                Assert.False(Game_Controller.instance.prepareForBonusLvl);
                run.AssertNoException();
            }
        }
    }
}
