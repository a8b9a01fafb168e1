// The menu at start, the daily reward, the skins and environments shops and the settings.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace DeepJump.Tests
{
    /// <summary>
    /// Each test reaches the menu through GameRun.AtMenu or a fresh GameRun. It then shapes the
    /// saved state with Relaunch before it drives the daily reward, the shops, the music or the
    /// settings.
    /// </summary>
    public class MenuTests
    {
        /// <summary>Quits, edits the PlayerPrefs file's lines ("type key = value") as a player would, and starts again.</summary>
        static void Relaunch(GameRun run, int seed, params string[] lines)
        {
            // Writing the in-memory PlayerPrefs to the file first keeps the game's latest values,
            // and the edits below then override them.
            PlayerPrefs.Save();
            var all = File.ReadAllLines(run.PrefsFile).ToList();
            foreach (string line in lines)
            {
                // The key keeps the type and a trailing space. "int skin.2 = 1" gives "int skin.2
                // ", which replaces a skin.2 line but not a skin.25 one. A line without " = "
                // gives an empty key, which matches every line.
                string key = line.Substring(0, line.IndexOf(" = ") + 1);
                all.RemoveAll(l => l.StartsWith(key));
                all.Add(line);
            }
            File.WriteAllLines(run.PrefsFile, all);
            run.Start(seed);
        }

        /// <summary>
        /// The time is one day and one minute before now, in DateTime's default format for the
        /// current culture, so the last play is more than a day old.
        /// </summary>
        static string Yesterday() => "string gameplay.LastPlayTime = " + DateTime.Now.AddDays(-1).AddMinutes(-1);

        static bool Enabled(string canvas) => GameRun.Find<Canvas>(canvas).enabled;

        [Fact]
        public void MenuShowsSavedProgressInChineseWithMusicAndOpensInputAfterTheDelay()
        {
            using (var run = GameRun.AtMenu())
            {
                Relaunch(run, 1, "int gameplay.level = 3", "int gameplay.best = 42", "int gameplay.coin = 150");
                // A tap 0.9 s after launch is ignored because input opens only after a delay; by
                // 1.1 s the menu canvas is up.
                run.Do("wait 0.9", "tap");
                Assert.False(Game_Controller.instance.ready);
                run.Do("wait 0.2", "state");
                Assert.Contains("canvas canvasMain", run.Output.ToString());
                // The saved level, best score and coins show on the menu with Chinese texts, and
                // the no-ads and leaderboard buttons are hidden.
                Assert.Equal("3", GameRun.Text("txtLevelCurrent"));
                Assert.Equal("42", GameRun.Text("txtScore"));
                Assert.Equal("150", GameRun.Text("txtCoin"));
                Assert.Equal("从新开始", GameRun.Text("txtReplay"));
                Assert.Equal("下一关", GameRun.Text("txtNext"));
                Assert.Equal("通关成功", GameRun.Text("txtLevelPassed"));
                Assert.Equal("确定", GameRun.Text("txtOK"));
                Assert.False(GameRun.Active("btnNoAds") || GameRun.Active("btnLeader"));
                Assert.True(GameRun.Active("btnRate") && GameRun.Active("btnSettings"));
                AudioSource a = GameRun.Find<AudioSource>("musicA"), b = GameRun.Find<AudioSource>("musicB");
                Assert.True(a.isPlaying && a.clip.name == "music0" && !b.isPlaying);

                // The next tap starts play. The low-pass filter is off during the run and is on
                // for both sources once the fail screen is up.
                run.Do("tap", "wait 0.5");
                Assert.True(Game_Controller.instance.ready);
                Assert.False(GameRun.Find<AudioLowPassFilter>("musicA").enabled);
                run.Do("touch collDown collTile", "wait 0.5", "touch collBody Spike", "wait 1");
                Assert.True(GameRun.Shown("txtReplay"));
                Assert.True(GameRun.Find<AudioLowPassFilter>("musicA").enabled && GameRun.Find<AudioLowPassFilter>("musicB").enabled);

                // The first clip ends 5 s early and hands over to the second with a cross-fade.
                run.Do("wait 23");
                Assert.True(b.isPlaying && b.clip.name == "music1");
                // A is below half volume but not silent, while B is already audible.
                Assert.True(a.volume < 0.5f && a.volume > 0f && b.volume > 0f);
                run.AssertNoException();
            }
        }

        [Fact]
        public void MusicPlaysAgainRightAfterAStopAndLoopsASingleClip()
        {
            using (var run = GameRun.AtMenu())
            {
                Music_Controller music = Music_Controller.instance;
                AudioSource a = GameRun.Find<AudioSource>("musicA"), b = GameRun.Find<AudioSource>("musicB");
                // Play_Music right after Stop_Music must start the music again, and A is audible
                // within a second.
                music.Stop_Music();
                run.Do("wait 0.5");
                music.Play_Music(5);
                run.Do("wait 1");
                Assert.True(a.isPlaying && a.volume > 0f);

                // With a single clip, Play_Music runs on a worker thread, so a call that never
                // returns fails the test after 5 s instead of hanging it. 26 s later the same clip
                // has passed to source B.
                music.clips = new[] { music.clips[0] };
                Assert.True(Task.Run(() => music.Play_Music(5)).Wait(5000), "Play_Music never returned");
                run.Do("wait 26");
                Assert.True(b.isPlaying && b.clip.name == "music0" && b.volume > 0f);
                run.AssertNoException();
            }
        }

        [Fact]
        public void DailyRewardGivesDayOneThenNothingTheSameDayThenTheNextDay()
        {
            using (var run = new GameRun())
            {
                // On a first launch the OK button is still disabled at 3 s, which the host
                // reports. The popup hides the score and labels the second day's cell.
                run.Do("wait 3", "click btnOK");
                Assert.Contains("click btnOK: the button is disabled", run.Output.ToString());
                Assert.True(Enabled("canvasPopUps"));
                Assert.False(GameRun.Shown("txtScore"));
                Assert.Equal("第2天", GameRun.Find<Transform>("day2").Find("txtDay").GetComponent<Text>().text);
                // The day-one coins are counted between 4.4 s and 4.6 s after launch.
                run.Do("wait 1.4");
                Assert.Equal("0", GameRun.Text("txtCoin"));
                run.Do("wait 0.2");
                Assert.Equal("10", GameRun.Text("txtCoin"));
                // OK closes the popup, shows the menu and saves the 10 coins.
                run.Do("click btnOK", "wait 0.5");
                Assert.False(Enabled("canvasPopUps"));
                Assert.True(Enabled("canvasMain") && GameRun.Shown("txtScore"));
                Assert.Equal(10, PlayerPrefs.GetInt("gameplay.coin"));

                // A restart on the same day shows no reward.
                run.Restart();
                run.Do("wait 2");
                Assert.False(Enabled("canvasPopUps"));

                // A last play a day earlier brings day two: its 20 coins make 30, the popup closes
                // by itself within 10 s, and gameplay.Day moves on to 3.
                Relaunch(run, 1, Yesterday());
                run.Do("wait 2");
                Assert.True(Enabled("canvasPopUps"));
                run.Do("wait 8");
                Assert.False(Enabled("canvasPopUps"));
                Assert.Equal("30", GameRun.Text("txtCoin"));
                Assert.Equal(3, PlayerPrefs.GetInt("gameplay.Day"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void DailyRewardDaySevenUnlocksTheSkinClosesItselfAtEightSecondsAndDayEightGivesNothing()
        {
            using (var run = GameRun.AtMenu())
            {
                // Day seven pays no coins but unlocks the daily skin, which lights the skins
                // notice. The popup is still up 9.4 s after launch and is gone by 9.8 s.
                Relaunch(run, 1, Yesterday(), "int gameplay.Day = 7", "int gameplay.coin = 0");
                run.Do("wait 9.4");
                Assert.True(Enabled("canvasPopUps"));
                Assert.Equal(1, PlayerPrefs.GetInt("skin.daily"));
                run.Do("wait 0.4");
                Assert.False(Enabled("canvasPopUps"));
                Assert.True(GameRun.Active("notifySkins"));
                Assert.Equal("0", GameRun.Text("txtCoin"));

                // A day later no popup opens and gameplay.Day reads 8.
                Relaunch(run, 1, Yesterday());
                run.Do("wait 3");
                Assert.False(Enabled("canvasPopUps"));
                Assert.Equal(8, PlayerPrefs.GetInt("gameplay.Day"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void SkinsShopBuysSelectsAndSavesOnBack()
        {
            using (var run = GameRun.AtMenu())
            {
                Relaunch(run, 1, "int gameplay.coin = 350");
                run.Do("wait 1.5");
                Assert.True(GameRun.Active("notifySkins"));
                run.Do("click btnSkins", "wait 0.5");
                Assert.True(Enabled("canvasSkins"));
                Assert.Equal("350", GameRun.Text("txtCoin"));

                // Buying skin 26 costs 250 coins. It owns and selects the skin, sets colour index
                // 1 and swaps the ball, but the saved coins stay 350 until Back.
                run.Do("click uiSkin26", "wait 0.1");
                Assert.Equal("100", GameRun.Text("txtCoin"));
                Assert.Equal(1, PlayerPrefs.GetInt("skin.26"));
                Assert.Equal("skin.26", PlayerPrefs.GetString("Skins.current"));
                Assert.Equal(1, PlayerPrefs.GetInt("Colors.currentIndex"));
                Assert.True(GameRun.Active("Ball skin.26(Clone)") && !GameRun.Active("Ball skin.1(Clone)"));
                Assert.Equal(350, PlayerPrefs.GetInt("gameplay.coin"));

                // Selecting the owned skin 1 costs nothing and sets colour index 0.
                run.Do("click uiSkin1");
                Assert.Equal("skin.1", PlayerPrefs.GetString("Skins.current"));
                Assert.Equal(0, PlayerPrefs.GetInt("Colors.currentIndex"));
                Assert.True(GameRun.Active("Ball skin.1(Clone)"));

                // Back saves the 100 coins, and with them the skins notice stays on.
                run.Do("click btnBackSkins", "wait 0.5");
                Assert.True(Enabled("canvasMain") && !Enabled("canvasSkins"));
                Assert.Equal(100, PlayerPrefs.GetInt("gameplay.coin"));
                Assert.True(GameRun.Active("notifySkins"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void SkinsShopBuysAtExactlyThePriceRefusesTooFewCoinsAndIgnoresDailyAndUnpricedSkins()
        {
            using (var run = GameRun.AtMenu())
            {
                // 99 coins, one short of skin 25's price of 100, leave the notice off.
                Relaunch(run, 1, "int gameplay.coin = 99");
                run.Do("wait 1.5");
                Assert.False(GameRun.Active("notifySkins"));
                // A refusal shows 金币不足 in place of the coin count for less than a second and buys
                // nothing.
                run.Do("click btnSkins", "wait 0.5", "click uiSkin25", "wait 0.1");
                Assert.Equal("金币不足", GameRun.Text("txtCoin"));
                Assert.Equal(0, PlayerPrefs.GetInt("skin.25"));
                run.Do("wait 1");
                Assert.Equal("99", GameRun.Text("txtCoin"));

                // Clicking uiSkin2 and uiSkin28 neither owns skin.2 or the daily skin nor changes
                // the selection or the coins.
                run.Do("click uiSkin2", "click uiSkin28");
                Assert.Equal(0, PlayerPrefs.GetInt("skin.2") + PlayerPrefs.GetInt("skin.daily"));
                Assert.Equal("skin.1", PlayerPrefs.GetString("Skins.current"));
                Assert.Equal("99", GameRun.Text("txtCoin"));

                // After a refusal, a purchase shows the new count, not the message.
                run.Do("click btnBackSkins", "wait 0.5");
                Relaunch(run, 1, "int gameplay.coin = 100");
                run.Do("wait 1.5");
                Assert.True(GameRun.Active("notifySkins"));
                // With 100 coins, uiSkin26 is refused and uiSkin25 is bought at exactly its price,
                // which leaves 0.
                run.Do("click btnSkins", "wait 0.5", "click uiSkin26", "wait 1.5", "click uiSkin25", "wait 0.1");
                Assert.Equal("0", GameRun.Text("txtCoin"));
                Assert.Equal("skin.25", PlayerPrefs.GetString("Skins.current"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void EnvironmentsShopBuysRebuildsTheBackgroundWhichBeatsOnEachFloor()
        {
            using (var run = GameRun.AtMenu())
            {
                // 350 coins light the environments notice, and the city background is the one
                // shown at start.
                Relaunch(run, 1, "int gameplay.coin = 350");
                run.Do("wait 1.5");
                Assert.True(GameRun.Active("notifyEnviros"));
                Assert.True(GameRun.Active("enviro.city.dynamic(Clone)"));
                run.Do("click btnEnviro", "wait 0.5");
                Assert.True(Enabled("canvasEnviro"));
                // Buying space costs 200 coins; it owns and selects space and replaces both city
                // clones, static and dynamic, with space ones.
                run.Do("click uiEnviro2", "wait 0.6");
                Assert.Equal("150", GameRun.Text("txtCoin"));
                Assert.Equal(1, PlayerPrefs.GetInt("enviro.space"));
                Assert.Equal("enviro.space", PlayerPrefs.GetString("Enviro.current"));
                Assert.True(GameRun.Active("enviro.space.static(Clone)") && GameRun.Active("enviro.space.dynamic(Clone)"));
                Assert.False(GameRun.Active("enviro.city.static(Clone)") || GameRun.Active("enviro.city.dynamic(Clone)"));

                // Back saves the 150 coins and the notice goes off.
                run.Do("click btnBackEnviro", "wait 0.5");
                Assert.Equal(150, PlayerPrefs.GetInt("gameplay.coin"));
                Assert.False(GameRun.Active("notifyEnviros"));
                Transform beat = GameRun.Find<Transform>("beat0");
                // Within 0.05 s of a landing, beat0 is scaled past 1.05. After a second landing
                // and 1 s, it is turned to 20° about y and is back at scale 1.
                run.Do("tap", "wait 0.5", "touch collDown collTile", "wait 0.05");
                Assert.True(beat.localScale.x > 1.05f);
                run.Do("wait 0.5", "touch collDown collTile", "wait 0.5");
                Assert.Equal(20f, beat.localEulerAngles.y, 1);
                Assert.Equal(1f, beat.localScale.x, 2);
                run.AssertNoException();
            }
        }

        [Fact]
        public void EnvironmentsShopRefusesTooFewCoinsAndReselectsTheFreeOne()
        {
            using (var run = GameRun.AtMenu())
            {
                // 199 coins, one short of space's 200, leave the notice off and get the purchase
                // refused.
                Relaunch(run, 1, "int gameplay.coin = 199");
                run.Do("wait 1.5");
                Assert.False(GameRun.Active("notifyEnviros"));
                run.Do("click btnEnviro", "wait 0.5", "click uiEnviro2", "wait 0.1");
                Assert.Equal("金币不足", GameRun.Text("txtCoin"));
                Assert.Equal(0, PlayerPrefs.GetInt("enviro.space"));
                Assert.Equal("enviro.city", PlayerPrefs.GetString("Enviro.current"));
                // Reselecting the free city environment restores the coin count and keeps the city
                // background.
                run.Do("click uiEnviro1", "wait 1");
                Assert.Equal("199", GameRun.Text("txtCoin"));
                Assert.True(GameRun.Active("enviro.city.dynamic(Clone)"));
                run.AssertNoException();
            }
        }

        [Fact]
        public void SettingsSlideInAndOutToggleEachSettingAndVibrateOnPerfectModeHits()
        {
            using (var run = GameRun.AtMenu(2))
            {
                // Console output is captured from here, where vibrations show as
                // "Handheld.Vibrate" lines; GameRun had sent it to TextWriter.Null.
                var console = new StringWriter();
                Console.SetOut(console);
                Transform sound = GameObject.Find("btnSound").transform;
                // The settings buttons sit at x 230 while closed and slide to 0 when opened.
                Assert.Equal(230f, sound.localPosition.x, 1);
                run.Do("click btnSettings", "wait 0.5");
                Assert.Equal(0f, sound.localPosition.x, 1);
                Assert.Equal(0f, GameObject.Find("btnVibro").transform.localPosition.x, 1);

                // Turning all three off saves 0 for each, swaps each icon to its disabled sprite
                // and mutes both the music source and the sound source.
                run.Do("click btnSound", "click btnMusic", "click btnVibro");
                Assert.Equal(0, PlayerPrefs.GetInt("Settings.audio") + PlayerPrefs.GetInt("Settings.music") + PlayerPrefs.GetInt("Settings.vibro"));
                Assert.Equal("spAudioDisabled", GameRun.Find<Image>("imgAudio").sprite.name);
                Assert.Equal("spMusicDisabled", GameRun.Find<Image>("imgMusic").sprite.name);
                Assert.Equal("spVibroDisabled", GameRun.Find<Image>("imgVibro").sprite.name);
                Assert.True(GameRun.Find<AudioSource>("musicA").mute && GameRun.Find<AudioSource>("Audio_Manager").mute);

                run.Do("click btnSound", "click btnVibro");
                Assert.Equal(1, PlayerPrefs.GetInt("Settings.audio"));
                Assert.Equal(1, PlayerPrefs.GetInt("Settings.vibro"));
                Assert.Equal("spVibroEnabled", GameRun.Find<Image>("imgVibro").sprite.name);
                run.Do("click btnSettings", "wait 0.5");
                Assert.Equal(230f, sound.localPosition.x, 1);

                // The count covers all output captured so far, so it adds up across calls.
                Func<int> perfectRunVibrations = () =>
                {
                    run.Do("tap", "wait 0.5");
                    for (int i = 0; i < 6; i++) run.Do("touch collDown collPerfect", "wait 0.5");
                    return console.ToString().Split('\n').Count(l => l.Trim() == "Handheld.Vibrate");
                };
                Assert.Equal(2, perfectRunVibrations());
                // With vibration on, six perfect landings vibrate twice. After a relaunch with
                // Settings.vibro at 0 the total is still 2, so that run vibrated no more, though
                // its landings score 12.
                Relaunch(run, 2, "int Settings.vibro = 0");
                run.Do("wait 1.5");
                Assert.Equal(2, perfectRunVibrations());
                Assert.Equal("12", GameRun.Text("txtScore"));
                run.AssertNoException();
            }
        }
    }
}
