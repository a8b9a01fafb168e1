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
            var console = new StringWriter();
            Console.SetOut(console);
            return console;
        }

        static void SetPrefs(GameRun run, int level, int baseSkinsUnlocked)
        {
            PlayerPrefs.SetInt("gameplay.level", level);
            for (int i = 1; i <= Host.Scene.BaseSkinCount; i++)
                PlayerPrefs.SetInt("skin." + i, i <= baseSkinsUnlocked ? 1 : 0);
            run.Restart();
            run.Do("wait 3");
        }

        static void AssertThemeShown(ColorData theme)
        {
            Assert.Equal(theme.colorFog, Camera.main.backgroundColor);
            Assert.Equal(theme.colorFog, RenderSettings.fogColor);
            Assert.Equal(theme.colorSky, RenderSettings.ambientSkyColor);
            Assert.Equal(theme.colorProgress, GameRun.Find<Image>("imgProgressBar").color);
            Color text = GameRun.Find<Text>("txtScore").color;
            Assert.Equal(theme.colorTextUI.g, text.g);
            Assert.Equal(theme.colorTextUI.b, text.b);
            Assert.Equal(theme.colorBackParticle, GameRun.Find<ParticleSystem>("BackParticles").main.startColor.color);
        }

        // The chest floor's platforms wear the shared chest-floor material.
        static Material ChestFloorMaterial() =>
            UnityEngine.Object.FindObjectsOfType<MeshRenderer>().First(r => r.sharedMaterial != null && r.sharedMaterial.name == "matFloorChest").sharedMaterial;

        [Fact]
        public void PrivacyRateRestoreAndTheLeaderboardReachTheirServices()
        {
            using (var run = GameRun.AtMenu())
            {
                StringWriter console = CaptureConsole();
                int reported = Leaderboard.Scores.Count;
                run.Do("click btnGDPR", "click btnRate", "click btnRestore");
                Assert.Null(GameObject.Find("btnNoAds"));
                Assert.Null(GameObject.Find("btnLeader"));

                run.Do("tap", "wait 1", "touch collDown collTile", "wait 1", "touch collBody Spike", "wait 5", "click btnRestart", "wait 2");
                run.PassLevel();
                run.Do("wait 3");
                UI_Controller.instance.BtnClick("buy");
                UI_Controller.instance.BtnClick("leader");

                string output = console.ToString();
                Assert.Contains("Application.OpenURL: http://games.example/en/PrivacyPolicy.html", output);
                Assert.Contains("[Services] Store review: the player was asked for a review", output);
                Assert.Contains("[Services] Store: restore found 0 purchase(s)", output);
                Assert.Contains("[Services] Store: purchase of deepjump.noads answered unpaid", output);
                Assert.False(PlayerPrefs.HasKey("Monetization.noAds"));
                Assert.Equal(new[] { 1, 17 }, Leaderboard.Scores.Skip(reported));
                Assert.Contains("[Services] Leaderboard: " + string.Join(", ", Leaderboard.Scores), output);
                run.AssertNoException();
            }
        }

        [Fact]
        public void NoAdsOwnedStopsTheInterstitialsThatAReplayOtherwiseShows()
        {
            using (var run = GameRun.AtMenu())
            {
                int shown = Interstitials.ShownCount;
                run.Do("tap", "wait 1", "touch collDown collTile", "wait 1", "touch collBody Spike", "wait 2", "click btnRestart", "wait 2");
                Assert.Equal(shown + 1, Interstitials.ShownCount);

                PlayerPrefs.SetInt("Monetization.noAds", 1);
                run.Restart();
                run.Do("wait 3", "tap", "wait 1", "touch collDown collTile", "wait 1", "touch collBody Spike", "wait 2", "click btnRestart", "wait 2");
                Assert.Equal(shown + 1, Interstitials.ShownCount);
                Assert.Equal("1", GameRun.Text("txtLevelCurrent"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void TheThemeIsShownAndAThirdLevelPicksAnotherOnceTheBaseSkinsAreUnlocked()
        {
            using (var run = GameRun.AtMenu())
            {
                AssertThemeShown(Color_Controller.instance.Get_ActiveData());
                Assert.Equal(0, PlayerPrefs.GetInt("Colors.currentIndex"));
                Material chestFloor = ChestFloorMaterial();
                Assert.Equal(Color_Controller.instance.Get_ActiveData().colorFloorChest.colorMain, chestFloor.GetColor("_Color"));

                SetPrefs(run, 3, Host.Scene.BaseSkinCount);
                run.PassLevel();
                run.Do("wait 3");

                Assert.NotEqual(0, PlayerPrefs.GetInt("Colors.currentIndex"));
                Assert.Equal("skin.1", PlayerPrefs.GetString("Skins.current"));
                Assert.Equal(4, PlayerPrefs.GetInt("gameplay.level"));
                AssertThemeShown(Color_Controller.instance.Get_ActiveData());
                Assert.Equal(Color_Controller.instance.Get_ActiveData().colorFloorChest.colorMain, ChestFloorMaterial().GetColor("_Color"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void OnlyAThirdLevelWithAllBaseSkinsChangesTheThemeAlone()
        {
            using (var run = GameRun.AtMenu())
            {
                // A second level of its group: nothing is unlocked and the theme stays.
                SetPrefs(run, 2, Host.Scene.BaseSkinCount);
                run.PassLevel();
                run.Do("wait 3");
                Assert.Equal(0, PlayerPrefs.GetInt("Colors.currentIndex"));
                Assert.Equal(3, PlayerPrefs.GetInt("gameplay.level"));

                // A third level with the 24th base skin still locked frees it, and its theme comes with it.
                SetPrefs(run, 3, Host.Scene.BaseSkinCount - 1);
                run.PassLevel();
                run.Do("wait 3");
                Assert.Equal(1, PlayerPrefs.GetInt("skin.24"));
                Assert.Equal("skin.24", PlayerPrefs.GetString("Skins.current"));
                Assert.Equal(23 % 3, PlayerPrefs.GetInt("Colors.currentIndex"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void AnotherStartOnTheSamePrefsKeepsTheProgress()
        {
            using (var run = GameRun.AtMenu())
            {
                PlayerPrefs.SetInt("gameplay.coin", 300);
                run.Restart();
                run.Do("wait 3", "click btnSkins", "wait 1", "click uiSkin25", "wait 0.5", "click btnBackSkins", "wait 1",
                    "click btnEnviro", "wait 1", "click uiEnviro2", "wait 0.5", "click btnBackEnviro", "wait 1",
                    "click btnSettings", "wait 1", "click btnSound", "click btnVibro", "wait 1");
                run.PassLevel();
                run.Do("wait 3");

                run.Restart();
                run.Do("wait 3");
                Assert.Equal("2", GameRun.Text("txtLevelCurrent"));
                Assert.Equal("17", GameRun.Text("txtScore"));
                Assert.Equal("10", GameRun.Text("txtCoin"));
                Assert.Equal(1, PlayerPrefs.GetInt("skin.25"));
                Assert.NotNull(GameObject.Find("Ball skin.25(Clone)"));
                Assert.NotNull(GameObject.Find("enviro.space.dynamic(Clone)"));
                Assert.Null(GameObject.Find("enviro.city.dynamic(Clone)"));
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
                challenges.Init();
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
                Assert.Equal(5, challenges.Get_Challange("Challange.levels_5").target);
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
                challenges.Calc_Points(12);
                challenges.Reset_Points();
                challenges.Calc_Points(5);
                Assert.Equal(12, challenges.Get_CurrentValue("Challanges.points"));
                challenges.Calc_Day();
                challenges.Calc_Day_Raw();
                challenges.Reset_Days();
                Assert.Equal(1, challenges.Get_CurrentValue("Challanges.Days"));
                Assert.Equal(0, challenges.Get_CurrentValue("Challanges.DaysRaw"));
                Assert.Equal(-1, challenges.Get_CurrentValue("Challanges.unknown"));
                Assert.Null(challenges.Get_Challange("Challange.none"));

                // Plays reach PlayerPrefs only through a later save; a level passed saves them.
                challenges.Calc_Play();
                run.Restart();
                Challange_Controller.instance.Init();
                Assert.Equal(0, Challange_Controller.instance.Get_CurrentValue("Challanges.plays"));
                Challange_Controller.instance.Calc_Play();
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
