/*
 * Exercises the game's hooks into outside services and its saved state: the privacy, rate and
 * restore buttons, leaderboard score reports, interstitial ads and the no-ads purchase, the colour
 * theme applied to camera, fog and UI, and challenge counters. Service effects are read from
 * captured console output and from static counters on Leaderboard, Interstitials and Store; the
 * counters outlive a single run, so tests compare against values taken beforehand. Restart reloads
 * the scene on the same PlayerPrefs, which lets the tests check what a later start reads back.
 */
using System;
using System.IO;
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeepJump.Tests
{
    public class ServicesTests
    {
        // What the services stand-in and the device print goes to the console.
        static StringWriter CaptureConsole()
        {
            // Call this before the actions under test, because only text printed after the
            // redirect reaches the returned writer.
            var console = new StringWriter();
            Console.SetOut(console);
            return console;
        }

        static void AssertThemeShown(ColorData theme)
        {
            // Each theme colour is compared where it appears: fog on the camera background and fog
            // settings, sky on ambient light, then the progress bar, score text and background
            // particles.
            Assert.Equal(theme.colorFog, Camera.main.backgroundColor);
            Assert.Equal(theme.colorFog, RenderSettings.fogColor);
            Assert.Equal(theme.colorSky, RenderSettings.ambientSkyColor);
            Assert.Equal(theme.colorProgress, GameRun.Find<Image>("imgProgressBar").color);
            Color text = GameRun.Find<Text>("txtScore").color;
            // Only green and blue of the score text are compared; its red and alpha are left
            // unchecked.
            Assert.Equal(theme.colorTextUI.g, text.g);
            Assert.Equal(theme.colorTextUI.b, text.b);
            Assert.Equal(theme.colorBackParticle, GameRun.Find<ParticleSystem>("BackParticles").main.startColor.color);
        }

        // The chest floor's platforms wear the shared chest-floor material.
        static Material ChestFloorMaterial() =>
            UnityEngine.Object.FindObjectsOfType<MeshRenderer>().First(r => r.sharedMaterial != null && r.sharedMaterial.name == "matFloorChest").sharedMaterial;

        [Fact]
        public void PrivacyRateRestoreAndTheScoreReportsReachTheirServices()
        {
            using (var run = GameRun.AtMenu())
            {
                StringWriter console = CaptureConsole();
                // Leaderboard.Scores is static, so only reports added after this count are
                // compared.
                int reported = Leaderboard.Scores.Count;
                run.Do("click btnGDPR", "click btnRate", "click btnRestore");
                Assert.Null(GameObject.Find("btnNoAds"));
                Assert.Null(GameObject.Find("btnLeader"));

                // One tile scored, then death on a spike and a restart, reports a score of 1;
                // PassLevel then reports 17.
                run.Do("tap", "wait 1", "touch collDown collTile", "wait 1", "touch collBody Spike", "wait 5", "click btnRestart", "wait 2");
                run.PassLevel();
                run.Do("wait 3");
                // Buying without a paid answer from the store leaves the no-ads key unset.
                UI_Controller.instance.BtnClick("buy");

                string output = console.ToString();
                Assert.Contains("Application.OpenURL: http://games.example/en/PrivacyPolicy.html", output);
                Assert.Contains("[Services] Store review: the player was asked for a review", output);
                Assert.Contains("[Services] Store: restore", output);
                Assert.False(PlayerPrefs.HasKey("Monetization.noAds"));
                Assert.Equal(new[] { 1, 17 }, Leaderboard.Scores.Skip(reported));
                run.AssertNoException();
            }
        }

        [Fact]
        public void BoughtNoAdsStopsTheInterstitialsThatAReplayOtherwiseShows()
        {
            using (var run = GameRun.AtMenu())
            {
                // The replay scores once, dies on a spike and restarts, which shows one
                // interstitial.
                string[] replay = { "tap", "wait 1", "touch collDown collTile", "wait 1", "touch collBody Spike", "wait 2", "click btnRestart", "wait 2" };
                int shown = Interstitials.ShownCount;
                run.Do(replay);
                Assert.Equal(shown + 1, Interstitials.ShownCount);

                // The paid answer is set only for this purchase and cleared in finally, so other
                // tests meet an unpaid store even if the click throws.
                Store.AnswerPaid = true;
                try { UI_Controller.instance.BtnClick("buy"); }
                finally { Store.AnswerPaid = false; }
                run.Do(replay);
                Assert.Equal(shown + 1, Interstitials.ShownCount);
                // The replays never pass a level, so the current level stays at 1.
                Assert.Equal("1", GameRun.Text("txtLevelCurrent"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void TheThemeIsShownAndOnceEveryBaseSkinIsFreeAThirdLevelPicksAnotherWithNoJailOrBonus()
        {
            using (var run = GameRun.AtMenu())
            {
                // Fresh prefs start on theme index 0, and the chest-floor material takes that
                // theme's colour.
                AssertThemeShown(Color_Controller.instance.Get_ActiveData());
                Assert.Equal(0, PlayerPrefs.GetInt("Colors.currentIndex"));
                Material chestFloor = ChestFloorMaterial();
                Assert.Equal(Color_Controller.instance.Get_ActiveData().colorFloorChest.colorMain, chestFloor.GetColor("_Color"));

                // Level 3 and every base skin from 2 up are saved before Restart so the new start
                // reads them.
                PlayerPrefs.SetInt("gameplay.level", 3);
                for (int i = 2; i <= Host.Scene.BaseSkinCount; i++) PlayerPrefs.SetInt("skin." + i, 1);
                run.Restart();
                run.Do("wait 3", "tap", "wait 0.5");
                run.Land("collTile", Host.Scene.LevelFloors);
                Assert.True(GameRun.Active("FinishScene"));
                // With every base skin owned, the finish shows no jail or third lock.
                Assert.False(GameRun.Active("jail") || GameObject.Find("FinishScene").transform.Find("lock3").gameObject.activeSelf);
                run.Do("touch collDown collFinish", "wait 3");

                // Passing the level moves to another theme, keeps skin.1, saves level 4 and sets
                // up no bonus level; the theme and chest-floor colour are shown again.
                Assert.NotEqual(0, PlayerPrefs.GetInt("Colors.currentIndex"));
                Assert.Equal("skin.1", PlayerPrefs.GetString("Skins.current"));
                Assert.Equal(4, PlayerPrefs.GetInt("gameplay.level"));
                Assert.False(Game_Controller.instance.prepareForBonusLvl);
                AssertThemeShown(Color_Controller.instance.Get_ActiveData());
                Assert.Equal(Color_Controller.instance.Get_ActiveData().colorFloorChest.colorMain, ChestFloorMaterial().GetColor("_Color"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void AnotherStartOnTheSamePrefsKeepsTheProgress()
        {
            using (var run = GameRun.AtMenu())
            {
                // The coins are saved before Restart so the shop purchases in the script below can
                // be afforded.
                PlayerPrefs.SetInt("gameplay.coin", 300);
                run.Restart();
                run.Do("wait 3", "click btnSkins", "wait 1", "click uiSkin25", "wait 0.5", "click btnBackSkins", "wait 1",
                    "click btnEnviro", "wait 1", "click uiEnviro2", "wait 0.5", "click btnBackEnviro", "wait 1",
                    "click btnSettings", "wait 1", "click btnSound", "click btnVibro", "wait 1");
                run.PassLevel();
                run.Do("wait 3");

                run.Restart();
                run.Do("wait 3");
                // After a second restart the passed level, score, coins, bought skin and chosen
                // environment are restored from prefs.
                Assert.Equal("2", GameRun.Text("txtLevelCurrent"));
                Assert.Equal("17", GameRun.Text("txtScore"));
                Assert.Equal("10", GameRun.Text("txtCoin"));
                Assert.Equal(1, PlayerPrefs.GetInt("skin.25"));
                Assert.NotNull(GameObject.Find("Ball skin.25(Clone)"));
                Assert.NotNull(GameObject.Find("enviro.space.dynamic(Clone)"));
                Assert.Null(GameObject.Find("enviro.city.dynamic(Clone)"));
                // The sound button turned off audio only: music stays enabled while vibration is
                // off.
                Assert.Equal("spAudioDisabled", GameRun.Find<Image>("imgAudio").sprite.name);
                Assert.Equal("spMusicEnabled", GameRun.Find<Image>("imgMusic").sprite.name);
                Assert.Equal("spVibroDisabled", GameRun.Find<Image>("imgVibro").sprite.name);
                run.AssertNoException();
            }
        }

        [Fact]
        public void ChallengesAreToldTheirGroupsValueAndTheCountersPersistThroughForceSave()
        {
            using (var run = GameRun.AtMenu())
            {
                Challange_Controller challenges = Challange_Controller.instance;
                // Init runs before any Calc call, and again after each Restart on the new
                // instance.
                challenges.Init();
                // Points add up: 15 alone leaves the 20-point flag at 0, and 15 + 5 = 20 sets it
                // to 1.
                challenges.Calc_Points(15);
                Assert.Equal(0, PlayerPrefs.GetInt("Challange.points_20"));
                challenges.Calc_Points(5);
                Assert.Equal(1, PlayerPrefs.GetInt("Challange.points_20"));
                for (int i = 0; i < 10; i++) challenges.Calc_Play();
                for (int i = 0; i < 7; i++) challenges.Calc_Perfect();
                for (int i = 0; i < 3; i++) challenges.Calc_Day_Raw();
                Assert.Equal(1, PlayerPrefs.GetInt("Challange.plays_10"));
                Assert.Equal(1, PlayerPrefs.GetInt("Challange.perfects_7"));
                Assert.Equal(1, PlayerPrefs.GetInt("Challange.DaysRaw_3"));
                Assert.Equal(0, PlayerPrefs.GetInt("Challange.levels_5"));
                // Force_Save writes the counters so the restarted instance reads back 20, 10, 7
                // and 3.
                challenges.Force_Save();

                run.Restart();
                challenges = Challange_Controller.instance;
                challenges.Init();
                Assert.Equal(20, challenges.Get_CurrentValue("Challanges.points"));
                Assert.Equal(10, challenges.Get_CurrentValue("Challanges.plays"));
                Assert.Equal(7, challenges.Get_CurrentValue("Challanges.perfects"));
                Assert.Equal(3, challenges.Get_CurrentValue("Challanges.DaysRaw"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void ChallengeCountersKeepTheirBestAndOnlyTheRawDaysReset()
        {
            using (var run = GameRun.AtMenu())
            {
                Challange_Controller challenges = Challange_Controller.instance;
                challenges.Init();
                // Points keep their best: 12, a reset, then 5 still reads 12.
                challenges.Calc_Points(12);
                challenges.Reset_Points();
                challenges.Calc_Points(5);
                Assert.Equal(12, challenges.Get_CurrentValue("Challanges.points"));
                challenges.Calc_Day();
                challenges.Calc_Day_Raw();
                // Reset_Days clears only the raw day count; the day count stays at 1.
                challenges.Reset_Days();
                Assert.Equal(1, challenges.Get_CurrentValue("Challanges.Days"));
                Assert.Equal(0, challenges.Get_CurrentValue("Challanges.DaysRaw"));

                // Plays reach PlayerPrefs only through a later save; a level passed saves them.
                challenges.Calc_Play();
                run.Restart();
                Challange_Controller.instance.Init();
                Assert.Equal(0, Challange_Controller.instance.Get_CurrentValue("Challanges.plays"));
                Challange_Controller.instance.Calc_Play();
                // Passing a level saves the pending play along with the level count, so both read
                // 1 after the restart.
                Challange_Controller.instance.Calc_Levels();
                run.Restart();
                Challange_Controller.instance.Init();
                Assert.Equal(1, Challange_Controller.instance.Get_CurrentValue("Challanges.plays"));
                Assert.Equal(1, Challange_Controller.instance.Get_CurrentValue("Challanges.levels"));
                run.AssertNoException();
            }
        }
    }
}
