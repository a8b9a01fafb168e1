/*
 * A singleton MonoBehaviour that drives every screen of the game's UI: the main menu, the skins
 * and environments shops, the in-game HUD, the fail, second-chance and level-finish overlays, and
 * the chest and daily-reward pop-ups. Buttons registered in Awake all go through BtnClick, and
 * BtnClick dispatches each one to a transition method such as MainToGame, MainToSkins or Restart.
 * Each transition is built from paired Show/Hide helpers that fade CanvasGroups and slide buttons
 * with DOTween. Game_Controller, Monetization_System and Skin_Controller, Enviro_Controller and
 * Color_Controller are reached through their static instances, and they call back into the public
 * methods here. Input stays disabled from Awake until Start's delayed callback turns it on, so
 * nothing can be clicked until the daily-reward check has had time to open its window.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DeepJump
{
    /// <summary>
    /// Only one instance is expected in a scene, because Awake overwrites the static instance field
    /// and every other system reaches this class through it.
    /// </summary>
    public class UI_Controller : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake. Code that runs before this object's Awake sees null here.
        /// </summary>
        public static UI_Controller instance;

        //EventSystem globalInput
        [Space(10)]
        [SerializeField]
        private EventSystem uiGlobalInput;
        /// <summary>
        /// The global EventSystem is turned off in Awake and turned back on in Start's delayed
        /// callback, so the UI takes no input during the opening transition.
        /// </summary>
        [SerializeField]
        private CanvasScaler scalerMain;
        [SerializeField]
        private CanvasScaler scalerSkins;
        [SerializeField]
        private CanvasScaler scalerInGame;
        
        //Main
        [Space(10)]
        [Header("_MAIN_")]
        [SerializeField]
        private Canvas canvasMain;
        [SerializeField]
        private CanvasGroup cgButtons;
        [SerializeField]
        private RectTransform rectBtnLeft;
        [SerializeField]
        private RectTransform rectBtnRight;
        /// <summary>
        /// The play area starts a game on PointerDown through an entry added in Awake, not through
        /// a Button. Its enabled flag is what gates starting a game from the main screen.
        /// </summary>
        [SerializeField]
        private EventTrigger eTriggerPlay;
        [SerializeField]
        private GameObject goNotifySkins;
        [SerializeField]
        private GameObject goNotifyEnviros;
        [SerializeField]
        private Button btnSettings;
        [SerializeField]
        private Button btnSkins;
        [SerializeField]
        private Button btnEnviro;
        [SerializeField]
        private Button btnSound;
        [SerializeField]
        private Button btnMusic;
        [SerializeField]
        private Button btnVibro;
        [SerializeField]
        private Button btnRate;
        [SerializeField]
        private Button btnLeader;
        [SerializeField]
        private Button btnNoAds;
        [SerializeField]
        private Button btnRestore;
        [SerializeField]
        private Button btnGDPR;

        //Settings   
        [Space(10)]
        [SerializeField]
        private Image imgAudio;
        [SerializeField]
        private Image imgMusic;
        [SerializeField]
        private Image imgVibro;
        [SerializeField]
        private Sprite spAudioEnabled;
        [SerializeField]
        private Sprite spAudioDisabled;
        [SerializeField]
        private Sprite spMusicEnabled;
        [SerializeField]
        private Sprite spMusicDisabled;
        [SerializeField]
        private Sprite spVibroEnabled;
        [SerializeField]
        private Sprite spVibroDisabled;

        //Skins
        [Space(10)]
        [Header("_SKINS_")]
        [SerializeField]
        private Canvas canvasSkins;
        [SerializeField]
        private CanvasGroup cgSkins;
        [SerializeField]
        private UISkin[] uiSkins;
        [SerializeField]
        private Button btnBackSkins;

        //Enviro
        [Space(10)]
        [Header("_ENVIRO_")]
        [SerializeField]
        private Canvas canvasEnviro;
        [SerializeField]
        private CanvasGroup cgEnviro;
        [SerializeField]
        private UIEnviro[] uiEnviros;
        [SerializeField]
        private Button btnBackEnviro;
    
        //In-Game
        [Space(10)]
        [Header("_InGAME_")]
        [SerializeField]
        private Canvas canvasInGame;
        [SerializeField]
        private CanvasGroup cgProgress;
        [SerializeField]
        private Image imgProgressBar;
        [SerializeField]
        private Text txtPercent;
        [SerializeField]
        private Text txtLevelCurrent;
        [SerializeField]
        private Text txtLevelNext;
        [SerializeField]
        private Text txtNext;
        [SerializeField]
        private Text txtReplay;
        [SerializeField]
        private Button btnRestart;
        [SerializeField]
        private Button btnNext;
        [SerializeField]
        private CanvasGroup cgScore;
        [SerializeField]
        private Image imgBestIcon;
        [SerializeField]
        private Text txtScore;
        [SerializeField]
        private CanvasGroup cgCoin;
        [SerializeField]
        private Text txtCoin;
        [SerializeField]
        private CanvasGroup cgLevelPass;
        [SerializeField]
        private CanvasGroup cgSecondChance;
        [SerializeField]
        private Image imgTimer;
        [SerializeField]
        private Button btnContinue;
        [SerializeField]
        private Button btnSkip;
        [SerializeField]
        private CanvasGroup cgChest;
        [SerializeField]
        private RectTransform rectChestFX;

        //PopUps
        [Space(10)]
        [Header("_POPUP_")]
        [SerializeField]
        private Canvas canvasPopUps;
        [SerializeField]
        private FinishSceneController finishController;
        [SerializeField]
        private DailyRewardUI dailyReward;
        [SerializeField]
        private ChestReward chestReward;

        /// <summary>
        /// Tracks whether the settings buttons are slid in. SwitchSettings inverts the flag before
        /// reading it, so the value is the state the last call produced.
        /// </summary>
        private bool inSettings;
        private string num;
        private List<int> list01;
        private List<int> list02;
        private int[] array01;
        private int[] array02;
        private int num01;
        private int num02;
        /// <summary>
        /// The last coin total passed to Update_Coin. WaitTimeTest writes it back into txtCoin one
        /// second later, which restores the number after a temporary message.
        /// </summary>
        private int coinNum;
        private bool notEnoughCoin;
        /// <summary>
        /// A one-shot flag. When it is set, the next Update_Coin shows a fixed message instead of
        /// the coin count and then clears the flag. SelectSkinUI and SelectEnviroUI set it when the
        /// player cannot afford an item.
        /// </summary>
        public bool notEnoughCoinTwo = false;

        /// <summary>
        /// The single entry point for named UI actions. Each Button listener from Awake passes one
        /// of these keys. After the switch, every call plays the UI click sound and a soft
        /// vibration, and this also happens when the key matches no case.
        /// </summary>
        public void BtnClick(string str)
        {
            Debug.Log("UI_Controller_BtnClick===============");

            switch (str)
            {
                case "play":
                    MainToGame();
                    break;
                // Game_Controller is re-initialised before the UI is reset, so ShowBest inside
                // Restart reads the best score after Init has run.
                case "replay":
                    Game_Controller.instance.Init(true);
                    Restart(true);
                    break;
                // The UI is moved to the next level's layout first, and only then is JumpDownScene
                // initialised.
                case "next":
                    Next();
                    JumpDownScene.instance.Init();
                    break;
                case "skins":
                    MainToSkins();
                    break;
                case "skinsBack":
                    SkinsToMain();
                    break;
                case "enviro":
                    MainToEnviro();
                    break;
                case "enviroBack":
                    EnviroToMain();
                    break;
                case "settings":
                    SwitchSettings();
                    break;
                case "audio":
                    SwitchAudio();
                    break;
                case "music":
                    SwitchMusic();
                    break;
                case "vibro":
                    SwitchVibro();
                    break;
                case "leader":
                    Monetization_System.instance.Show_LeaderBoard();
                    break;
                case "privacy":
                    Application.OpenURL("http://games.example/en/PrivacyPolicy.html");
                    break;
                case "rate":
                    NativeReviewRequest.RequestReview();
                    break;
                case "restore":
                    Monetization_System.instance.Restore();
                    break;
                case "buy":
                    Monetization_System.instance.Purchase();
                    break;
                // Skipping, or letting the timer run out, ends in the fail overlay. Both paths
                // hide the second-chance panel first so its timer tween is killed.
                case "skip":
                    HideSecondChance();
                    ShowFail();
                    break;
                // The panel is hidden at once while the video plays. The outcome arrives later
                // through videoCallBack or videoCallBackFail, or through the OnRewardFail event,
                // which routes to GameToFail.
                case "continue":
                    Monetization_System.instance.Show_RewardVideo();
                    HideSecondChance();
                    break;
            }
            Audio_Manager.instance.PlayUI();
            Vibro_Controller.instance.Vibrate_Soft();
        }

        private void Awake()
        {
            Debug.Log(gameObject.name + "()()()**********()()()");
            Debug.Log("UI_Controller_Awake=============");
       
            // FindObjectsOfType returns only active objects. Any Button named btnNoAds or
            // btnLeader is switched off here, so those features never show, even though ShowMain
            // and HideMain still tween their transforms.
            Button[] buttons = FindObjectsOfType<Button>();
            for (int i = 0; i<buttons.Length;i++)
            {
                if ("btnNoAds" == buttons[i].gameObject.name)
                {
                    buttons[i].gameObject.SetActive(false);
                }
                if("btnLeader" == buttons[i].gameObject.name)//隐藏排行榜按钮
                {
                    buttons[i].gameObject.SetActive(false);
                }
                Debug.Log(buttons[i].gameObject.name + "=================");
            }
            Debug.Log("UI_Controller_Awake=======*******======");
            // The singleton is assigned only after the button scan above, so Awake code that runs
            // earlier cannot rely on instance.
            instance = this;
            //Button
            btnRestart.onClick.AddListener(()=> { BtnClick("replay");});
            btnNext.onClick.AddListener(() => { BtnClick("next"); });
            btnSkins.onClick.AddListener(() => { BtnClick("skins"); });
            btnBackSkins.onClick.AddListener(() => { BtnClick("skinsBack"); });
            btnSound.onClick.AddListener(() => { BtnClick("audio"); });
            btnMusic.onClick.AddListener(() => { BtnClick("music"); });
            btnVibro.onClick.AddListener(() => { BtnClick("vibro"); });
            btnSettings.onClick.AddListener(() => { BtnClick("settings"); });
            btnLeader.onClick.AddListener(() => { BtnClick("leader"); });
            btnRate.onClick.AddListener(() => { BtnClick("rate"); });
            btnNoAds.onClick.AddListener(() => { BtnClick("buy"); });
            btnRestore.onClick.AddListener(() => { BtnClick("restore"); });
            btnGDPR.onClick.AddListener(() => { BtnClick("privacy"); });
            btnEnviro.onClick.AddListener(() => { BtnClick("enviro"); });
            btnBackEnviro.onClick.AddListener(() => { BtnClick("enviroBack"); });
            btnContinue.onClick.AddListener(() => { BtnClick("continue"); });
            btnSkip.onClick.AddListener(() => { BtnClick("skip"); });

            // Input stays off until Start's Run.After callback. This stops taps from reaching
            // menus while the daily reward may still be about to open.
            uiGlobalInput.enabled = false;
            // "Add Event Trigger for Play Button"
            EventTrigger.Entry eTEntryPlay = new EventTrigger.Entry();
            // A PointerDown entry on the play area's EventTrigger calls OnPointerDownDelegate. The
            // trigger is disabled right away and enabled together with the EventSystem in Start.
            eTEntryPlay.eventID = EventTriggerType.PointerDown;
            eTEntryPlay.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
            eTriggerPlay.triggers.Add(eTEntryPlay);
            eTriggerPlay.enabled = false;
            // "Events Subscription"
            Game_Controller.instance.OnScoreUpdate += Update_Score;
            // These subscriptions depend on Game_Controller.instance and
            // Monetization_System.instance already being assigned when this Awake runs. If either
            // is still null, a NullReferenceException is thrown here. A failed reward video is
            // handled the same way as a level failure, through GameToFail.
            Game_Controller.instance.OnCoinUpdate += Update_Coin;
            Monetization_System.instance.OnRewardFail += GameToFail;//这是广告视频播放失败做失败处理
        }


        private void Start()
        {
            array01 = new int[30]; array02 = new int[30];
            Debug.Log("UI_Controller_Start=============");
            // This is the delay before input is enabled. With no daily reward ready it stays at 1
            // second. With a reward ready it becomes 2 seconds, and the reward window opens at 1.5
            // seconds, so the window is already up when input turns on and taps cannot fall
            // through to the main menu.
            float moneyCircleTime = 1f;
            if (dailyReward.Is_RewardReady())
            {
                moneyCircleTime += 1f;//调整大转盘窗口弹出来灰色背景先出来一会儿的时间
                // The daily reward hides the main menu and the score. DailyCloseCallback brings
                // them back when the reward window closes.
                Run.After(1.5f, () =>
                {
                    dailyReward.Show();
                    HideMain();
                    HideScore();
                });
            }
            Run.After(moneyCircleTime, () =>
            {
                uiGlobalInput.enabled = true;
                eTriggerPlay.enabled = true;
            });

            // ShowMain runs on the first frame with its default playTrigger of true, so it sets
            // eTriggerPlay.enabled to true. Input is still blocked, because the EventSystem stays
            // off until the callback above.
            ShowMain();
        }

        private IEnumerator waitSecondTime(Text text)
        {
            yield return new WaitForSeconds(1f);
            text.text = num;
        }
        private IEnumerator waitSecondTime01(Text text,int i)
        {
            yield return new WaitForSeconds(1f);
            text.text = array01[i].ToString();
        }
        private IEnumerator waitSecondTime02(Text text, int i)
        {
            yield return new WaitForSeconds(1f);
            text.text = array02[i].ToString();
        }
        private IEnumerator waitSecondTime02(Text text)
        {
            yield return new WaitForSeconds(1f);
            text.text = array02[num02].ToString();
        }
        private IEnumerator waitSecondTime01(Text text)
        {
            yield return new WaitForSeconds(1f);
            text.text = array01[num01].ToString();
        }
        private IEnumerator waitSecondTimeTest01(Text text)
        {
            yield return new WaitForSeconds(1f);
            text.text = array01[num01].ToString();
        }
        private IEnumerator waitSecondTimeTest02(Text text)
        {
            yield return new WaitForSeconds(1f);
            text.text = array02[num02].ToString();
        }
        private IEnumerator WaitTime()
        {
            yield return new WaitForSeconds(0.5f);
        }
        /// <summary>
        /// Started by name from Update_Coin. After one second it replaces whatever Update_Coin
        /// wrote with coinNum, so a not-enough-coins message stays on screen for about a second and
        /// the balance then returns.
        /// </summary>
        private IEnumerator WaitTimeTest()//更改金币增加的显示方式
        {
            yield return new WaitForSeconds(1f);
            txtCoin.text = coinNum.ToString();
        }

        /// <summary>
        /// Opens the skins shop. The HUD progress, score and level-pass groups fade out, and the
        /// coin counter fades in and grows to 1.3 scale, so the balance stays in view while the
        /// player shops.
        /// </summary>
        private void MainToSkins()
        {
            Debug.Log("UI_Controller_MainToSkins=============");
            ShowSkins();
            HideMain();
            cgProgress.DOFade(0f, 0.2f);
            cgScore.DOFade(0f, 0.2f);
            cgLevelPass.DOFade(0f, 0.2f);
            cgCoin.DOFade(1f, 0.2f);
            cgCoin.transform.DOScale(1.3f, 0.2f);
        }

        /// <summary>
        /// Returns from the skins shop. An active btnNext means the level-finish screen was showing
        /// before the shop opened, so the level-pass group comes back and the coin counter is
        /// hidden. Otherwise the in-game score and progress come back. In both cases the coin
        /// counter returns to its normal scale.
        /// </summary>
        private void SkinsToMain()
        {
            Debug.Log("UI_Controller_SkinsToMain=============");
            HideSkins();
            ShowMain();
            if(btnNext.gameObject.activeSelf)
            {
                cgLevelPass.DOFade(1f, .2f);
                cgCoin.DOFade(0f, .2f);
            }
            else
            {
                cgScore.DOFade(1f, .2f);
                cgProgress.DOFade(1f, .2f);
            }
            cgCoin.transform.DOScale(1f, 0.2f);
        }

        /// <summary>
        /// The same HUD handling as MainToSkins, applied to the environments shop.
        /// </summary>
        private void MainToEnviro()
        {
            Debug.Log("UI_Controller_MainToEnviro=============");
            ShowEnviro();
            HideMain();
            cgProgress.DOFade(0f, 0.2f);
            cgScore.DOFade(0f, 0.2f);
            cgLevelPass.DOFade(0f, 0.2f);
            cgCoin.DOFade(1f, 0.2f);
            cgCoin.transform.DOScale(1.3f, 0.2f);
        }

        /// <summary>
        /// Mirrors SkinsToMain. btnNext decides whether to restore the level-pass view or the score
        /// and progress view.
        /// </summary>
        private void EnviroToMain()
        {
            Debug.Log("UI_Controller_EnviroToMain=============");
            HideEnviro();
            ShowMain();
            if (btnNext.gameObject.activeSelf)
            {
                cgLevelPass.DOFade(1f, .2f);
                cgCoin.DOFade(0f, .2f);
            }
            else
            {
                cgScore.DOFade(1f, .2f);
                cgProgress.DOFade(1f, .2f);
            }
            cgCoin.transform.DOScale(1f, 0.2f);
        }

        /// <summary>
        /// Hides the menu and the best-score label and shows the chest row. inSettings is forced to
        /// true before SwitchSettings inverts it, so the settings buttons always slide out to x =
        /// 230 no matter what state they were in. Game_Controller is then marked ready.
        /// </summary>
        public void MainToGame()
        {
            Debug.Log("UI_Controller_MainToGame=============");
            HideMain();
            HideBest();
            ShowChest();
            inSettings = true;
            SwitchSettings();
            Game_Controller.instance.ready = true;
        }

        /// <summary>
        /// Runs before the finish flow. HideChest resets the chest slots only after its 0.3 s fade,
        /// so the chest count is read from Game_Controller rather than from the UI. The reward
        /// pop-up is shown through Run.After with a zero delay instead of being called inline.
        /// </summary>
        public void PreGameToFinish()
        {
            Debug.Log("UI_Controller_PreGameToFinish=============");
            HideChest();
            chestReward.Init(Game_Controller.instance.GetChestCount());
            Run.After(0f, () =>
            {
                chestReward.Show();
            });
        }

        /// <summary>
        /// Picks the bonus-level finish screen or the normal one, based on
        /// Game_Controller.bonusMode.
        /// </summary>
        public void GameToFinish()
        {
            Debug.Log("UI_Controller_GameToFinish=============");
            if (Game_Controller.instance.bonusMode)
            {
                ShowFinishBonus();
            }
            else
            {
                ShowFinish();
            }
        }

        /// <summary>
        /// A second chance is offered only when level progress is strictly above 0.3 and
        /// continueUsed is false. For example, progress 0.45 with no continue used shows the
        /// second-chance panel, while progress 0.3 or a spent continue goes straight to the fail
        /// overlay. The chest row is hidden in both cases.
        /// </summary>
        public void GameToFail()
        {
            Debug.Log("UI_Controller_GameToFail=============");
            bool isSecondChance = false;
            if (Game_Controller.instance.Get_LevelProgress() > .3f && !Game_Controller.instance.continueUsed)
            {
                isSecondChance = true;
                ShowSecondChance();
            }
            if (!isSecondChance)
            {
                ShowFail();
            }
            HideChest();
        }

        public void FailToGame()
        {
            Debug.Log("UI_Controller_FailToGame=============");
            HideFail();
            HideFinish();
        }

        /// <summary>
        /// Goes back to the main menu after a failure or finish, with the best score shown and
        /// Game_Controller set to not ready. When showAD is true, Monetization_System is asked to
        /// check for an interstitial.
        /// </summary>
        public void Restart(bool showAD = true)
        {
            Debug.Log("UI_Controller_Restart=============");
            HideFail();
            HideFinish();
            ShowBest();
            ShowMain();
            Game_Controller.instance.ready = false;

            if (showAD)
            {
                Monetization_System.instance.Check_Inter(false);
            }
        }

        /// <summary>
        /// Moves to the next level's HUD: overlays, best label and menu are hidden, and score and
        /// chests are shown. Like Restart, it asks Monetization_System to check for an
        /// interstitial.
        /// </summary>
        public void Next()
        {
            Debug.Log("UI_Controller_Next=============");
            HideFail();
            HideFinish();
            HideBest();
            HideMain();
            ShowScore();
            ShowChest();
            Monetization_System.instance.Check_Inter(false);
        }

        /// <summary>
        /// Applies the saved settings to the audio, music and vibration controllers and to their
        /// icons. A stored 1 means enabled. PlayerPrefs.GetInt returns 0 for a missing key, so a
        /// setting that was never saved counts as off.
        /// </summary>
        public void Load_AudioVibro()
        {
            Debug.Log("UI_Controller_Load_AudioVibro=============");
            if (PlayerPrefs.GetInt("Settings.audio") == 1)
            {
                Audio_Manager.instance.Mute(false);
                imgAudio.sprite = spAudioEnabled;
            }
            else
            {
                Audio_Manager.instance.Mute(true);
                imgAudio.sprite = spAudioDisabled;
            }
            if (PlayerPrefs.GetInt("Settings.music") == 1)
            {
                Music_Controller.instance.Mute(false);
                imgMusic.sprite = spMusicEnabled;
            }
            else
            {
                Music_Controller.instance.Mute(true);
                imgMusic.sprite = spMusicDisabled;
            }
            if (PlayerPrefs.GetInt("Settings.vibro") == 1)
            {
                Vibro_Controller.instance.Vibrate_ON();
                imgVibro.sprite = spVibroEnabled;
            }
            else
            {
                Vibro_Controller.instance.Vibrate_OFF();
                imgVibro.sprite = spVibroDisabled;
            }
        }
        /// <summary>
        /// The current state comes from Audio_Manager rather than a local flag, so the icon always
        /// matches the manager, even after Load_AudioVibro or another caller has changed it.
        /// </summary>
        private void SwitchAudio()
        {
            Debug.Log("UI_Controller_SwitchAudio=============");
            if (Audio_Manager.instance.Is_Muted())
            {
                Audio_Manager.instance.Mute(false);
                imgAudio.sprite = spAudioEnabled;
            }
            else
            {
                Audio_Manager.instance.Mute(true);
                imgAudio.sprite = spAudioDisabled;
            }
        }
        /// <summary>
        /// Toggles music in the same way as SwitchAudio, taking the current state from
        /// Music_Controller.
        /// </summary>
        private void SwitchMusic()
        {
            Debug.Log("UI_Controller_SwitchMusic=============");
            if (Music_Controller.instance.Is_Muted())
            {
                Music_Controller.instance.Mute(false);
                imgMusic.sprite = spMusicEnabled;
            }
            else
            {
                Music_Controller.instance.Mute(true);
                imgMusic.sprite = spMusicDisabled;
            }
        }
        /// <summary>
        /// Toggles vibration in the same way, taking the current state from
        /// Vibro_Controller.Is_Muted.
        /// </summary>
        private void SwitchVibro()
        {
            Debug.Log("UI_Controller_SwitchVibro=============");
            if (Vibro_Controller.instance.Is_Muted())
            {
                Vibro_Controller.instance.Vibrate_ON();
                imgVibro.sprite = spVibroEnabled;
            }
            else
            {
                Vibro_Controller.instance.Vibrate_OFF();
                imgVibro.sprite = spVibroDisabled;
            }
        }
        /// <summary>
        /// Slides the three settings buttons in to local x 0, or out to x 230. The 0.05, 0.1 and
        /// 0.15 s delays are given per button, so they stagger vibro, sound, music in both
        /// directions.
        /// </summary>
        private void SwitchSettings()
        {
            Debug.Log("UI_Controller_SwitchSettings=============");
            inSettings = !inSettings;
            if (inSettings)
            {
                btnVibro.transform.DOLocalMoveX(000f, .2f).SetEase(Ease.OutCirc).SetDelay(.05f);
                btnSound.transform.DOLocalMoveX(000f, .2f).SetEase(Ease.OutCirc).SetDelay(.1f);
                btnMusic.transform.DOLocalMoveX(000f, .2f).SetEase(Ease.OutCirc).SetDelay(.15f);
            }
            else
            {
                btnSound.transform.DOLocalMoveX(230f, .2f).SetEase(Ease.OutCirc).SetDelay(.1f);
                btnMusic.transform.DOLocalMoveX(230f, .2f).SetEase(Ease.OutCirc).SetDelay(.15f);
                btnVibro.transform.DOLocalMoveX(230f, .2f).SetEase(Ease.OutCirc).SetDelay(.05f);
            }

        }

        /// <summary>
        /// The canvas is enabled at once, and the buttons slide back to x 0 with OutBack easing and
        /// staggered delays of 0 to 0.4 s. playTrigger sets whether tapping the play area can start
        /// a game while the menu is shown.
        /// </summary>
        public void ShowMain(bool playTrigger = true)
        {
            Debug.Log("UI_Controller_ShowMain=============");
            canvasMain.enabled = true;
            eTriggerPlay.enabled = playTrigger;
            cgButtons.DOFade(1f, .3f).SetEase(Ease.OutCirc);
            btnSkins.transform.DOLocalMoveX(000f, .3f).SetEase(Ease.OutBack);
            btnEnviro.transform.DOLocalMoveX(000f, .3f).SetEase(Ease.OutBack).SetDelay(.1f);
            btnNoAds.transform.DOLocalMoveX(000f, .3f).SetEase(Ease.OutBack).SetDelay(.2f);
            btnSettings.transform.DOLocalMoveX(000f, .3f).SetEase(Ease.OutBack).SetDelay(.3f);
            btnLeader.transform.DOLocalMoveX(000f, .3f).SetEase(Ease.OutBack).SetDelay(.4f);
            //Skins Notification
            if (IsEnoughCoinToUnlockSkins())
            {
                // When at least one priced skin is affordable, a badge is shown and the skins icon
                // punches and pulses with infinite loops. DOKill and the transform reset come
                // first, so calling ShowMain again does not stack a second set of looping tweens
                // on the icon.
                goNotifySkins.SetActive(true);
                Transform tfIcon = btnSkins.transform.Find("imgIcon");
                tfIcon.DOKill();
                tfIcon.localEulerAngles = Vector3.zero;
                tfIcon.localScale = Vector3.one;
                tfIcon.DOPunchRotation(new Vector3(0f, 0f, 25f), 2f, 10, 10f).SetLoops(-1, LoopType.Restart);
                tfIcon.DOScale(1.25f, 1f).SetEase(Ease.OutCirc).SetLoops(-1, LoopType.Yoyo);
            }
            //Enviros Notification
            if (IsEnoughCoinToUnlockEnviro())
            {
                // The same looping attention animation, driven by IsEnoughCoinToUnlockEnviro, on
                // the environments button. ShowEnviro is what stops it.
                goNotifyEnviros.SetActive(true);
                Transform tfIcon = btnEnviro.transform.Find("imgIcon");
                tfIcon.DOKill();
                tfIcon.localEulerAngles = Vector3.zero;
                tfIcon.localScale = Vector3.one;
                tfIcon.DOPunchRotation(new Vector3(0f, 0f, 25f), 2f, 10, 10f).SetLoops(-1, LoopType.Restart);
                tfIcon.DOScale(1.25f, 1f).SetEase(Ease.OutCirc).SetLoops(-1, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// The canvas is disabled only in the fade's OnComplete, so it stays visible for the 0.3 s
        /// fade. The left-side buttons leave to x -250 and the right-side ones to x 250.
        /// </summary>
        private void HideMain()
        {
            Debug.Log("UI_Controller_HideMain=============");
            cgButtons.DOFade(0f, .3f).SetEase(Ease.OutCirc).OnComplete(() => {
                canvasMain.enabled = false;
            });

            btnSkins.transform.DOLocalMoveX(-250f, .2f).SetEase(Ease.OutCirc);
            btnEnviro.transform.DOLocalMoveX(-250f, .2f).SetEase(Ease.OutCirc);
            btnNoAds.transform.DOLocalMoveX(250f, .2f).SetEase(Ease.OutCirc);
            btnSettings.transform.DOLocalMoveX(250f, .2f).SetEase(Ease.OutCirc);
            btnLeader.transform.DOLocalMoveX(250f, .2f).SetEase(Ease.OutCirc);
        }

        /// <summary>
        /// Tweens the fill over 0.3 s. Image.fillAmount is clamped to the 0 to 1 range, so the
        /// expected input is a fraction of the level.
        /// </summary>
        public void Update_ProgressBar(float _amount)
        {
            Debug.Log("UI_Controller_Update_ProgressBar=============");
            imgProgressBar.DOFillAmount(_amount, .3f).SetEase(Ease.OutCirc);
        }

        /// <summary>
        /// Shows the current level and the next one, each sized by its digit count: 1 digit gets
        /// 70, 2 digits get 55, 3 digits get 45. For example, level 9 shows "9" at 70 and "10" at
        /// 55. A 4-digit number matches none of these branches and keeps its previous size. The bar
        /// is reset to empty for the new level.
        /// </summary>
        public void Update_Level(int _level)
        {
            Debug.Log("UI_Controller_Update_Level=============");
            txtLevelCurrent.text = _level.ToString();
            txtLevelNext.text = (_level + 1).ToString();
            if(txtLevelCurrent.text.Length == 1)
            {
                txtLevelCurrent.fontSize = 70;
            }
            if (txtLevelCurrent.text.Length == 2)
            {
                txtLevelCurrent.fontSize = 55;
            }
            if (txtLevelCurrent.text.Length == 3)
            {
                txtLevelCurrent.fontSize = 45;
            }
            if (txtLevelNext.text.Length == 1)
            {
                txtLevelNext.fontSize = 70;
            }
            if (txtLevelNext.text.Length == 2)
            {
                txtLevelNext.fontSize = 55;
            }
            if (txtLevelNext.text.Length == 3)
            {
                txtLevelNext.fontSize = 45;
            }
            imgProgressBar.DOFillAmount(0f, .3f).SetEase(Ease.OutCirc);
        }

        /// <summary>
        /// Assumes the free (non-priced) skins fill the first slots of uiSkins in unlock order. The
        /// count of free skins already unlocked is the index of the next one. For example, with 2
        /// unlocked, uiSkins[2] is unlocked and selected. Once all free skins are unlocked, a
        /// random colour set is applied instead.
        /// </summary>
        public void UnlockNextSkin()
        {
            Debug.Log("UI_Controller_UnlockNextSkin=============");
            int nonPricedUnlockedSkinsCount = Skin_Controller.instance.Get_NonPricedUnlockedSkinsCount();
            bool are_NonPricedSkinsUnlocked = Skin_Controller.instance.Is_AllNonPricedSkinsUnlocked();
            if (!are_NonPricedSkinsUnlocked)
            {
                uiSkins[nonPricedUnlockedSkinsCount].Unlock();
                SelectSkinUI(uiSkins[nonPricedUnlockedSkinsCount]);
            }
            else
            {
                Color_Controller.instance.Set_RandomIndex();
                Color_Controller.instance.Update_Colors();
            }
        }

        //===============================================

        //Score
        private void ShowScore()
        {
            // The score group is faded only through its alpha. Its canvas is never disabled here.
            Debug.Log("UI_Controller_ShowScore=============");
            cgScore.DOFade(1f, .3f);
        }

        private void HideScore()
        {
            Debug.Log("UI_Controller_HideScore=============");
            cgScore.DOFade(0f, .3f);
        }

        /// <summary>
        /// Slides the score text to y 0 and fills it with the stored best score, with the best icon
        /// shown. HideBest moves it to y 110 and hides the icon, and Update_Score later overwrites
        /// the text with the live score.
        /// </summary>
        private void ShowBest()
        {
            Debug.Log("UI_Controller_ShowBest=============");
            txtScore.GetComponent<RectTransform>().DOAnchorPosY(0f, .15f).SetEase(Ease.OutCirc);
            txtScore.text = Game_Controller.instance.GetBest().ToString();
            imgBestIcon.enabled = true;
        }

        private void HideBest()
        {
            Debug.Log("UI_Controller_HideBest=============");
            txtScore.GetComponent<RectTransform>().DOAnchorPosY(110f, .15f).SetEase(Ease.OutCirc);
            imgBestIcon.enabled = false;
        }

        /// <summary>
        /// Punches the text to 2.2 scale for 0.1 s and settles at 1.8, so 1.8 is the resting scale
        /// of the score during play.
        /// </summary>
        public void Update_Score(int _score)
        {
            Debug.Log("UI_Controller_Update_Score=============");
            txtScore.text = _score.ToString();

            txtScore.transform.DOScale(2.2f, .1f).OnComplete(() => {
                txtScore.transform.DOScale(1.8f, .3f).SetEase(Ease.OutCirc);
            });
        }

        //Coin
        private void ShowCoin()
        {
            Debug.Log("UI_Controller_ShowCoin=============");
            cgCoin.DOFade(1f, .3f);
        }

        private void HideCoin()
        {
            Debug.Log("UI_Controller_HideCoin=============");
            cgCoin.DOFade(0f, .3f);
        }

        /// <summary>
        /// coinNum is stored before the flag is checked, so the WaitTimeTest coroutine started at
        /// the end always restores the real balance about one second later, including after the
        /// not-enough-coins message. Child 0 of txtCoin gets a short scale pop on each update.
        /// </summary>
        public void Update_Coin(int _coin)
        {
            coinNum = _coin;
            Debug.Log("UI_Controller_Update_Coin=============");
            if(notEnoughCoinTwo)
            {
                 txtCoin.text = "金币不足";
                 notEnoughCoinTwo = false;
            }else
               txtCoin.text = coinNum.ToString();
            txtCoin.transform.GetChild(0).DOScale(1.7f, .1f).OnComplete(() => {
                txtCoin.transform.GetChild(0).DOScale(1f, .3f).SetEase(Ease.OutCirc);
            });
            StartCoroutine("WaitTimeTest");
        }

        /// <summary>
        /// Treats the coin counter's transform.position as a screen point and converts it into a
        /// world point 1.5 units in front of Camera.main. This gives world-space effects a target
        /// at the counter.
        /// </summary>
        public Vector3 GetCoinWorldPos()
        {
            Debug.Log("UI_Controller_GetCoinWorldPos=============");
            Vector3 scPos = cgCoin.transform.position;
            return Camera.main.ScreenToWorldPoint(new Vector3(scPos.x, scPos.y, 1.5f));
        }

        //Fail
        private void ShowFail()
        {
            // Before showing the overlay, a static GetInstance is called on a Java class through
            // AndroidJavaClass, and showInters is invoked on the result. This native call runs on
            // every fail. The percentage is truncated, not rounded: progress 0.457 becomes 45.
            // btnRestart becomes active here, and HideFail turns it off again.
            Debug.Log("UI_Controller_ShowFail=============");
            AndroidJavaClass jc = new AndroidJavaClass("com.asc.sdk.test.MainActivity");
            AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("GetInstance");
            jo.Call("showInters");
            txtPercent.text = ((int)(Game_Controller.instance.Get_LevelProgress() * 100)).ToString() + "% 完成";
            txtPercent.DOFade(1f, .3f);
            txtReplay.DOFade(1f, .3f);
            btnRestart.gameObject.SetActive(true);
        }

        /// <summary>
        /// Fades the fail texts out and deactivates the restart button, so it cannot be tapped
        /// while the overlay is hidden.
        /// </summary>
        private void HideFail()
        {
            Debug.Log("UI_Controller_HideFail=============");
            txtPercent.DOFade(0f, .3f);
            txtReplay.DOFade(0f, .3f);
            btnRestart.gameObject.SetActive(false);
        }

        //Finish
        private void ShowFinish()
        {
            // Swaps the HUD for the level-pass group. The level text shows one less than
            // Get_Level, so Get_Level 5 displays 4. Its rotation is reset to 20 degrees and then
            // swings to -10 on an infinite yoyo, alongside an infinite scale pulse. After 0.5 s
            // the next prompt fades in and pulses for 50 yoyo loops, about 15 s. btnNext is
            // activated at that point, and the return methods read it as the sign that the finish
            // screen is showing.
            Debug.Log("UI_Controller_ShowFinish=============");
            cgProgress.DOFade(0f, .3f);
            HideScore();
            HideCoin();
            cgLevelPass.DOFade(1f, .3f);
            cgLevelPass.transform.GetChild(0).GetComponent<Text>().text = "关卡";
            Transform transLevelTxt = cgLevelPass.transform.GetChild(1);
            transLevelTxt.DOKill();
            transLevelTxt.localScale = Vector3.one;
            transLevelTxt.localEulerAngles = new Vector3(0f, 0f, 20f);
            transLevelTxt.DOLocalRotate(new Vector3(0f, 0f, -10f), .6f, RotateMode.Fast).SetEase(Ease.InOutCirc).SetLoops(-1, LoopType.Yoyo);
            transLevelTxt.DOScale(1.2f, .3f).SetEase(Ease.OutCirc).SetLoops(-1, LoopType.Yoyo).OnComplete(() => {
                transLevelTxt.DOScale(1f, .3f).SetEase(Ease.OutSine);
            });
            transLevelTxt.GetComponent<Text>().text = (Game_Controller.instance.Get_Level() - 1).ToString();
            Run.After(.5f, () => {
                txtNext.DOFade(1f, .3f);
                txtNext.transform.DOKill();
                txtNext.transform.localScale = Vector3.one;
                txtNext.transform.DOScale(1.2f, .3f).SetLoops(50, LoopType.Yoyo);
                btnNext.gameObject.SetActive(true);
            });

            // The same native showInters call that ShowFail makes, made here on each normal level
            // finish.
            AndroidJavaClass jc = new AndroidJavaClass("com.asc.sdk.test.MainActivity");
            AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("GetInstance");
            jo.Call("showInters");
        }

        /// <summary>
        /// Kills the infinite tweens on the level text that ShowFinish started, deactivates
        /// btnNext, and restores the progress bar and coin counter. finishController.Hide is
        /// delayed by 1.2 s.
        /// </summary>
        private void HideFinish()
        {
            Debug.Log("UI_Controller_HideFinish=============");
            cgLevelPass.DOFade(0f, .3f);
            txtNext.DOFade(0f, .3f);
            btnNext.gameObject.SetActive(false);
            cgProgress.DOFade(1f, .3f);
            txtScore.enabled = true;
            cgLevelPass.transform.GetChild(1).DOKill();
            Run.After(1.2f, () => {
                finishController.Hide();
            });
            ShowCoin();
        }

        //Second Chance
        private void ShowSecondChance()
        {
            // The child Text labels reading CONTINUE and SKIP are replaced with fixed strings. The
            // replacement no longer matches on later calls, so the loop changes them only the
            // first time. The timer image then fills linearly from 0 to 1 over 4 s. If nothing
            // cancels it, its OnComplete hides the panel and shows the fail overlay.
            Debug.Log("UI_Controller_ShowSecondChance=============");
            cgSecondChance.gameObject.SetActive(true);
            Text[] txt = cgSecondChance.gameObject.GetComponentsInChildren<Text>();
            for (int i = 0; i < txt.Length; i++)
            {
                if("CONTINUE" == txt[i].text)
                {
                    txt[i].text = "继续";
                }
                if("SKIP" == txt[i].text)
                {
                    txt[i].text = "跳过";
                }
                Debug.Log(txt[i].text + "**************(0)(0)(0)");
            }
            cgSecondChance.alpha = 0f;
            cgSecondChance.DOFade(1f, .2f);
            imgTimer.fillAmount = 0f;
            imgTimer.DOFillAmount(1f, 4f).SetEase(Ease.Linear).OnComplete(()=> {
                HideSecondChance();
                ShowFail();
            });

        }

        /// <summary>
        /// DOKill with its default complete=false removes the timer tween without firing its
        /// OnComplete. This is why pressing continue or skip does not also trigger the automatic
        /// fail 4 s later.
        /// </summary>
        private void HideSecondChance()
        {
            Debug.Log("UI_Controller_HideSecondChance=============");
            imgTimer.DOKill();
            cgSecondChance.alpha = 0f;
            cgSecondChance.gameObject.SetActive(false);
        }

        //Chests
        private void ShowChest()
        {
            // Only fades the chest row in. Which chest slots are visible depends on AddChest and
            // ResetChests.
            Debug.Log("UI_Controller_ShowChest=============");
            cgChest.DOFade(1f, .3f).SetEase(Ease.OutCirc);
        }

        /// <summary>
        /// The slots are deactivated in the fade's OnComplete, so they stay visible while fading
        /// out and start empty the next time the row is shown.
        /// </summary>
        private void HideChest()
        {
            Debug.Log("UI_Controller_HideChest=============");
            cgChest.DOFade(0f, .3f).SetEase(Ease.OutCirc).OnComplete(()=> {
                ResetChests();
            });
        }

        /// <summary>
        /// Deactivates every child of the chest row. AddChest and GetChestWorldPos both treat an
        /// inactive child as a free slot.
        /// </summary>
        private void ResetChests()
        {
            Debug.Log("UI_Controller_ResetChests=============");
            Transform transChest = cgChest.transform;
            for (int i = 0; i < transChest.childCount; i++)
            {
                transChest.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the first inactive slot. It is scaled from 0.8 to 1 with a bounce, and the FX rect
        /// is moved onto it and shrunk from 3 to 0 in 0.1 s. When every slot is already active,
        /// nothing happens.
        /// </summary>
        public void AddChest()
        {
            Debug.Log("UI_Controller_AddChest=============");
            Transform transChest = cgChest.transform;
            for (int i = 0; i < transChest.childCount; i++)
            {
                Transform transChestInstance = transChest.GetChild(i);
                if (!transChestInstance.gameObject.activeSelf)
                {
                    transChestInstance.gameObject.SetActive(true);
                    transChestInstance.localScale = Vector3.one * .8f;
                    transChestInstance.DOScale(1f, .3f).SetEase(Ease.OutBounce, 3f);
                    rectChestFX.position = transChestInstance.position;
                    rectChestFX.localScale = Vector3.one * 3f;
                    rectChestFX.DOScale(0f, .1f).SetEase(Ease.OutSine);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the world position of the slot AddChest would fill next, the first inactive
        /// child, so it has to be called before AddChest to aim at the new chest. When all slots
        /// are active, chestPos stays Vector3.zero, and the result is the screen origin projected
        /// 1.5 units in front of the camera.
        /// </summary>
        public Vector3 GetChestWorldPos()
        {
            Debug.Log("UI_Controller_GetChestWorldPos=============");
            Vector3 chestPos = Vector3.zero;
            Transform transChest = cgChest.transform;
            for (int i = 0; i < transChest.childCount; i++)
            {
                if (!transChest.GetChild(i).gameObject.activeSelf)
                {
                    chestPos = transChest.GetChild(i).position;
                    break;
                }
            }
            return Camera.main.ScreenToWorldPoint(new Vector3(chestPos.x, chestPos.y, 1.5f));
        }

        //========================================================

        //Skins
        public void ShowSkins()
        {
            // The shop slides to y 0, its scroll content is reset to the top, and the slot states
            // are refreshed. The notify badge and the looping icon animation that ShowMain started
            // are also stopped here, with the icon put back to its rest rotation and scale.
            Debug.Log("UI_Controller_ShowShins=============");
            canvasSkins.enabled = true;
            cgSkins.DOFade(1f, .3f).SetEase(Ease.OutCirc);
            cgSkins.GetComponent<RectTransform>().DOAnchorPosY(0f, .3f).SetEase(Ease.OutCirc);
            cgSkins.transform.Find("scroller").Find("content").GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            UpdateSkins();
            goNotifySkins.SetActive(false);
            Transform tfIcon = btnSkins.transform.Find("imgIcon");
            tfIcon.DOKill();
            tfIcon.localEulerAngles = Vector3.zero;
            tfIcon.localScale = Vector3.one;
        }

        /// <summary>
        /// The canvas is disabled only after the fade ends. SaveCoins is called because purchases
        /// inside the shop change the balance through AddCoin.
        /// </summary>
        public void HideSkins()
        {
            Debug.Log("UI_Controller_HideSkins=============");
            cgSkins.GetComponent<RectTransform>().DOAnchorPosY(-130f, .3f).SetEase(Ease.OutCirc);
            cgSkins.DOFade(0f, .3f).SetEase(Ease.OutCirc).OnComplete(() => {
                canvasSkins.enabled = false;
            });
            Game_Controller.instance.SaveCoins();
        }

        /// <summary>
        /// Copies each slot's sprite and size from the Skin that Skin_Controller returns for the
        /// slot's ID.
        /// </summary>
        public void InitSkins()
        {
            Debug.Log("UI_Controller_InitSkins=============");
            for (int i = 0; i < uiSkins.Length; i++)
            {
                string _ID = uiSkins[i].Get_ID();
                Skin _Skin = Skin_Controller.instance.Get_Skin(_ID);
                uiSkins[i].Set_Data(_Skin.spriteUI, _Skin.imageSize);
            }
        }

        /// <summary>
        /// Clears every selection first, so afterwards only the current skin is marked. Each slot's
        /// locked state is refreshed.
        /// </summary>
        public void UpdateSkins()
        {
            Debug.Log("UI_Controller_UpdateSkins=============");
            DeselectSkinsAll();
            for (int i = 0; i < uiSkins.Length; i++)
            {
                Skin _Skin = Skin_Controller.instance.Get_Skin(uiSkins[i].Get_ID());
                uiSkins[i].Update_State(_Skin.Is_Locked());
                if (_Skin == Skin_Controller.instance.Get_currentSkin()) uiSkins[i].Enable_Selection();
                //validation for notification
                if (_Skin.Is_Locked() && uiSkins[i].HasPrice() && !uiSkins[i].IsDailySkin())
                {
                    // Badges are set or cleared only on locked, priced, non-daily skins. A skin
                    // priced exactly at the balance counts as affordable. Unlocked skins keep
                    // whatever badge they already had, and SelectSkinUI removes it on selection.
                    if (uiSkins[i].GetPrice() <= Game_Controller.instance.GetCoins()) uiSkins[i].Set_Notify();
                    else uiSkins[i].Remove_Notify();
                }
            }
        }

        /// <summary>
        /// The cases are tried in order. An unlocked skin becomes current, its colours are applied,
        /// and it is marked selected. A locked skin with no price, or a daily skin, is ignored. A
        /// priced skin the player can afford is paid for and unlocked, and the method calls itself
        /// once, which now takes the unlocked branch. Otherwise the error sound plays and the coin
        /// counter briefly shows the not-enough-coins message.
        /// </summary>
        public void SelectSkinUI(UISkin uiSkin)
        {
            Debug.Log("UI_Controller_SelectSkinUI=============");
            Skin _Skin = Skin_Controller.instance.Get_Skin(uiSkin.Get_ID());
            if (!_Skin.Is_Locked())
            {
                Debug.Log("444444444444444444");
                Skin_Controller.instance.Set_currentSkin(_Skin.ID);
                Color_Controller.instance.Set_ActiveData(_Skin.colorData);
                Color_Controller.instance.Update_Colors();
                DeselectSkinsAll();
                uiSkin.Remove_Notify();
                uiSkin.Enable_Selection();
                return;
            }
            Debug.Log("000000000000000");
            if (!uiSkin.HasPrice() || uiSkin.IsDailySkin())
            {
                Debug.Log("33333333333333333");
                return;
            }
            Debug.Log("111111111111111");
            int playerCoins = Game_Controller.instance.GetCoins();
            int skinPrice = uiSkin.GetPrice();
            if (playerCoins >= skinPrice)
            {
                // Coins are removed by adding a negative amount. For example, 500 coins and a
                // price of 300 leave 200. UpdateSkins runs after the recursive selection so the
                // other badges reflect the new balance.
                Game_Controller.instance.AddCoin(-1 * skinPrice);
                uiSkin.Unlock();
                SelectSkinUI(uiSkin);
                UpdateSkins();
            }
            else
            {
                Debug.Log("22222222222222222222");
                Audio_Manager.instance.Play(10);
                notEnoughCoinTwo = true;
                // Update_Coin is called with the unchanged balance only to show the one-shot
                // message set by the flag. WaitTimeTest restores the number a second later.
                instance.Update_Coin(Game_Controller.instance.GetCoins());
            }
        }

        /// <summary>
        /// Linear search by ID. Returns null when no slot matches.
        /// </summary>
        public UISkin GetUISkin(string _ID)
        {
            Debug.Log("UI_Controller_GetUISkin=============");
            for (int i = 0; i < uiSkins.Length; i++)
            {
                if (uiSkins[i].Get_ID() == _ID) return uiSkins[i];
            }
            return null;
        }

        /// <summary>
        /// True as soon as one slot is priced, not daily, locked, and priced at or below the
        /// current balance. ShowMain uses it to decide whether to show the skins badge.
        /// </summary>
        public bool IsEnoughCoinToUnlockSkins()
        {
            Debug.Log("UI_Controller_IsEnoughCoinToUnlockSkins=============");
            for (int i = 0; i < uiSkins.Length; i++)
            {
                if (uiSkins[i].HasPrice() && 
                    !uiSkins[i].IsDailySkin() && 
                    Skin_Controller.instance.Get_Skin(uiSkins[i].Get_ID()).Is_Locked() && 
                    uiSkins[i].GetPrice() <= Game_Controller.instance.GetCoins())
                    return true;
            }
            return false;
        }

        private void DeselectSkinsAll()
        {
            Debug.Log("UI_Controller_DeselectSkinsAll=============");
            for (int i = 0; i < uiSkins.Length; i++)
            {
                uiSkins[i].Disable_Selection();
            }
        }

        //Enviro
        public void ShowEnviro()
        {
            // Mirrors ShowSkins, but the panel rests at y -50 and its scroll position is not
            // reset. It also stops the environments button's looping icon animation.
            Debug.Log("UI_Controller_ShowEnviro=============");
            canvasEnviro.enabled = true;
            cgEnviro.DOFade(1f, .3f).SetEase(Ease.OutCirc);
            cgEnviro.GetComponent<RectTransform>().DOAnchorPosY(-50f, .3f).SetEase(Ease.OutCirc);
            UpdateEnviros();
            goNotifyEnviros.SetActive(false);
            Transform tfIcon = btnEnviro.transform.Find("imgIcon");
            tfIcon.DOKill();
            tfIcon.localEulerAngles = Vector3.zero;
            tfIcon.localScale = Vector3.one;
        }

        /// <summary>
        /// Slides the panel down to y -200 and disables the canvas after the fade. Coins are saved
        /// because purchases here change the balance.
        /// </summary>
        public void HideEnviro()
        {
            Debug.Log("UI_Controller_HideEnviro=============");
            cgEnviro.GetComponent<RectTransform>().DOAnchorPosY(-200f, .3f).SetEase(Ease.OutCirc);
            cgEnviro.DOFade(0f, .3f).SetEase(Ease.OutCirc).OnComplete(() => {
                canvasEnviro.enabled = false;
            });
            Game_Controller.instance.SaveCoins();
        }

        /// <summary>
        /// Copies each slot's sprite and size from the Enviro that Enviro_Controller returns for
        /// the slot's ID.
        /// </summary>
        public void InitEnviro()
        {
            Debug.Log("UI_Controller_InitEnviro=============");
            for (int i = 0; i < uiEnviros.Length; i++)
            {
                string _ID = uiEnviros[i].Get_ID();
                Enviro _Enviro = Enviro_Controller.instance.Get_Enviro(_ID);
                uiEnviros[i].Set_Data(_Enviro.spriteUI, _Enviro.imageSize);
            }
        }

        /// <summary>
        /// Clears every selection, refreshes locked state, and marks only the current environment
        /// as selected.
        /// </summary>
        public void UpdateEnviros()
        {
            Debug.Log("UI_Controller_UpdateEnviros=============");
            DeselectEnviroAll();
            for (int i = 0; i < uiEnviros.Length; i++)
            {
                Enviro _Enviro = Enviro_Controller.instance.Get_Enviro(uiEnviros[i].Get_ID());
                uiEnviros[i].Update_State(_Enviro.Is_Locked());
                if (_Enviro == Enviro_Controller.instance.Get_currentEnviro()) uiEnviros[i].Enable_Selection();
                //validation for notification
                if (_Enviro.Is_Locked() && uiEnviros[i].HasPrice())
                {
                    // Unlike skins, there is no daily exclusion here. Every locked, priced
                    // environment gets a badge when its price is at or below the balance.
                    if (uiEnviros[i].GetPrice() <= Game_Controller.instance.GetCoins()) uiEnviros[i].Set_Notify();
                    else uiEnviros[i].Remove_Notify();
                }
            }
        }

        /// <summary>
        /// A locked environment without a price does nothing. A priced one is bought when
        /// affordable, and the method then calls itself once to select it, now unlocked. Otherwise
        /// the not-enough-coins path runs, the same as for skins. Selecting an unlocked environment
        /// only sets it as current and updates the selection marks, with no colour change.
        /// </summary>
        public void SelectEnviroUI(UIEnviro uiEnviro)
        {
            Debug.Log("UI_Controller_SelectEnviroUI=============");
            Enviro _Enviro = Enviro_Controller.instance.Get_Enviro(uiEnviro.Get_ID());
            if (_Enviro.Is_Locked())
            {
                if (uiEnviro.HasPrice())
                {
                    int playerCoins = Game_Controller.instance.GetCoins();
                    int enviroPrice = uiEnviro.GetPrice();
                    if (playerCoins >= enviroPrice)
                    {
                        Game_Controller.instance.AddCoin(-1 * enviroPrice);
                        uiEnviro.Unlock();
                        SelectEnviroUI(uiEnviro);
                        UpdateEnviros();
                    }
                    else
                    {
                        Audio_Manager.instance.Play(10);
                        notEnoughCoinTwo = true;
                        instance.Update_Coin(Game_Controller.instance.GetCoins());
                    }
                }
            }
            else
            {
                Enviro_Controller.instance.Set_currentEnviro(_Enviro.ID);
                DeselectEnviroAll();
                uiEnviro.Remove_Notify();
                uiEnviro.Enable_Selection();
            }
        }

        /// <summary>
        /// Linear search by ID. Returns null when no slot matches.
        /// </summary>
        public UIEnviro GetUIEnviro(string _ID)
        {
            Debug.Log("UI_Controller_GetUIEnviro=============");
            for (int i = 0; i < uiEnviros.Length; i++)
            {
                if (uiEnviros[i].Get_ID() == _ID) return uiEnviros[i];
            }
            return null;
        }

        /// <summary>
        /// True as soon as any priced, locked environment costs no more than the current balance.
        /// ShowMain uses it to decide on the environments badge.
        /// </summary>
        public bool IsEnoughCoinToUnlockEnviro()
        {
            Debug.Log("UI_Controller_IsEnoughCoinToUnlockEnviro=============");
            for (int i = 0; i < uiEnviros.Length; i++)
            {
                if (uiEnviros[i].HasPrice() && Enviro_Controller.instance.Get_Enviro(uiEnviros[i].Get_ID()).Is_Locked() && uiEnviros[i].GetPrice() <= Game_Controller.instance.GetCoins()) return true;
            }
            return false;
        }

        private void DeselectEnviroAll()
        {
            Debug.Log("UI_Controller_DeselectEnviroAll=============");
            for (int i = 0; i < uiEnviros.Length; i++)
            {
                uiEnviros[i].Disable_Selection();
            }
        }

        //======================================================

        //Reward UI
        public DailyRewardUI Get_DailyUI()
        {
            // Gives other systems the daily reward window assigned in the inspector.
            Debug.Log("UI_Controller_Get_DailyUI=============");
            return dailyReward;
        }
        
        /// <summary>
        /// Called when the daily reward window closes. It restores the score and main menu that
        /// Start hid when it opened the reward.
        /// </summary>
        public void DailyCloseCallback()
        {
            Debug.Log("UI_Controller_DailyCloseCallback=============");
            ShowScore();
            ShowMain();
        }

        //======================================================

        //Finish Bonus
        private void ShowFinishBonus()
        {
            // Follows the ShowFinish layout, but with fixed texts in both labels, no rotating or
            // pulsing level text, and rotation reset to zero. After the same 0.5 s delay, the next
            // prompt and btnNext appear. This path makes no native showInters call.
            Debug.Log("UI_Controller_ShowFinishBonus=============");
            cgProgress.DOFade(0f, .3f);
            HideScore();
            HideCoin();
            cgLevelPass.DOFade(1f, .3f);
            cgLevelPass.transform.GetChild(0).GetComponent<Text>().text = "通关";
            Transform transLevelTxt = cgLevelPass.transform.GetChild(1);
            transLevelTxt.DOKill();
            transLevelTxt.localScale = Vector3.one;
            transLevelTxt.localEulerAngles = Vector3.zero;
            transLevelTxt.GetComponent<Text>().text = "奖金";
            Run.After(.5f, () => {
                txtNext.DOFade(1f, .3f);
                txtNext.transform.DOKill();
                txtNext.transform.localScale = Vector3.one;
                txtNext.transform.DOScale(1.2f, .3f).SetLoops(50, LoopType.Yoyo);
                btnNext.gameObject.SetActive(true);
            });
        }

        public void Update_LevelBonus()
        {
            // Bonus levels have no level numbers, so both labels are cleared and the progress bar
            // is emptied.
            Debug.Log("UI_Controller_Update_LevelBonus=============");
            txtLevelCurrent.text = string.Empty;
            txtLevelNext.text = string.Empty;
            imgProgressBar.DOFillAmount(0f, .3f).SetEase(Ease.OutCirc);
        }

        public void OnPointerDownDelegate(PointerEventData data)
        {
            // Reached through the play area's PointerDown entry. It runs MainToGame, adds zero to
            // the score, unlocks gameplay input, and reports the level start to Analytics.
            Debug.Log("UI_Controller_OnPointerDownDelegate=============");
            MainToGame();
            Game_Controller.instance.AddScore(0);
            Game_Controller.instance.Lock_Input(false);
            Analytics.instance.LevelStart(Game_Controller.instance.Get_Level());
        }

        public void videoCallBack()
        {
            // The success callback of the reward video. The second-chance panel was already hidden
            // when continue was pressed, so only Game_Controller needs to resume.
            Game_Controller.instance.Continue();
        }
        public void videoCallBackFail()
        {
            // The failure callback of the reward video. Hiding the panel again is harmless, and
            // the player lands on the normal fail overlay.
            HideSecondChance();
            ShowFail();
        }

       
       public void RepeatText()
        {
        }

    }
}
