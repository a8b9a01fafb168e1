/*
 * Shows a daily reward popup whose cards show each day's price, optional skin and progress, then
 * grants today's reward. InitReward must run before Show, since Show and the timed steps use the
 * stored zero-based day index. Show fills the cards, fades them in, and schedules SelectedDay,
 * GiveReward and AutoHide by delay. GiveReward either sends a coin copy flying to the coin counter
 * or unlocks a skin, then enables OK. OK and AutoHide both close through Hide, which fades out and
 * ends in DoHide.
 */
using System;
using DeepJump;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardUI : MonoBehaviour
{
     /// <summary>
     /// One entry per day card. The child objects txtPrice, imgSkin, imgBack, imgCoinCopy and
     /// psCoinUI are found by name under cgDay, and ID is left empty when the day shows no skin.
     /// </summary>
     [Serializable]
     private struct RewardElement
     {
          public int price;
          public string ID;
          public RewardType rewardType;
          public CanvasGroup cgDay;
     }

     [SerializeField]
     private Canvas canvasPopUps;
     [SerializeField]
     private CanvasGroup cgContent;
     [SerializeField]
     private Button btnOK;
     [SerializeField]
     private Color colorInactive;
     [SerializeField]
     private Color colorActive;
     [SerializeField]
     private GameObject goNotifySkins;
     [SerializeField]
     private RewardElement[] rewardElements;

     /// <summary>
     /// Zero-based, so it must fall within rewardElements for Show and the timed steps to index it.
     /// </summary>
     private int indexDay;
     private bool rewardReady;

     private void Awake()
     {
          btnOK.onClick.AddListener(() =>
          {
               Hide();
               UI_Controller.instance.DailyCloseCallback();
          });
          // The button stays off until GiveReward turns it on at 2.5 s, so the popup can't be
          // closed before the reward is granted.
          btnOK.enabled = false;
     }

     public void InitReward(int day)
     {
          // For example, day 3 gives index 2, so cards 0 and 1 are shown as past days.
          indexDay = day - 1;
          rewardReady = true;
     }

     public bool Is_RewardReady()
     {
          return rewardReady;
     }

     public void Show()
     {
          canvasPopUps.enabled = true;

          for (int i = 0; i < rewardElements.Length; i++)
          {
               rewardElements[i].cgDay.transform.Find("txtPrice")
                    .GetComponent<Text>().text = rewardElements[i].price.ToString();

               if (rewardElements[i].ID != string.Empty)
               {
                    rewardElements[i].cgDay.transform.Find("imgSkin")
                         .GetComponent<Image>().sprite = Skin_Controller.instance
                         .Get_Skin(rewardElements[i].ID).spriteUI;
               }

               // Today's card starts inactive too; EffectOn switches it to the active colour at
               // about 1.07 s.
               if (i < indexDay)
               {
                    rewardElements[i].cgDay.transform.Find("imgBack")
                         .GetComponent<Image>().color = colorActive;
               }
               else
               {
                    rewardElements[i].cgDay.transform.Find("imgBack")
                         .GetComponent<Image>().color = colorInactive;
               }
          }

          cgContent.DOFade(1, .4f).SetEase(Ease.Linear);

          for (int i = 0; i < rewardElements.Length; i++)
          {
               // The cards fade in staggered, each i × 0.04 s after the previous one, so card 6
               // starts at 0.24 s.
               rewardElements[i].cgDay.DOFade(1, .15f).SetEase(Ease.Linear)
                    .SetDelay(i * .04f);
          }

          // These delays run from the call to Show.
          Run.After(1f, SelectedDay);
          Run.After(2.5f, GiveReward);
          Run.After(8f, AutoHide);
     }

     public void Hide()
     {
          cgContent.DOFade(0, .15f).SetEase(Ease.OutCubic)
               .OnComplete(DoHide);

          Game_Controller.instance.SaveCoins();
     }

     private void SelectedDay()
     {
          // The card pops to 1.25 with an elastic ease, then yoyos between 1.25 and 1.2 endlessly.
          rewardElements[indexDay].cgDay.transform.DOScale(1.25f, .6f).SetEase(Ease.OutElastic, 5f, 0f)
               .OnComplete(() =>
               {
                    rewardElements[indexDay].cgDay.transform.DOScale(1.2f, .3f).SetEase(Ease.Linear)
                         .SetLoops(-1, LoopType.Yoyo);
               });

          Run.After(.07f, EffectOn);
     }

     private void GiveReward()
     {
          // Any other reward type grants nothing, but OK is still enabled.
          switch (rewardElements[indexDay].rewardType)
          {
               case RewardType.coin:
                    GiveCoin();
                    break;
               case RewardType.skin:
                    GiveSkin();
                    break;
          }

          btnOK.enabled = true;
     }

     private void GiveCoin()
     {
          Transform trCoinCopy = rewardElements[indexDay].cgDay.transform.Find("imgCoinCopy");
          trCoinCopy.gameObject.SetActive(true);
          // Reparented to the canvas root so it can fly freely and so its anchored position is
          // relative to the canvas.
          trCoinCopy.parent = canvasPopUps.transform;

          Vector3 v3CoinUIPos = UI_Controller.instance.GetCoinWorldPos();
          Vector2 vpp = Camera.main.WorldToViewportPoint(v3CoinUIPos);

          RectTransform canvRect = canvasPopUps.GetComponent<RectTransform>();
          // Maps the viewport point to an offset from the canvas centre: with a 1080×1920 canvas
          // and vpp (0.9, 0.95), this gives (432, 864).
          Vector2 v2FinalPos = new Vector2(vpp.x * canvRect.sizeDelta.x - (canvRect.sizeDelta.x * .5f),
               vpp.y * canvRect.sizeDelta.y - (canvRect.sizeDelta.y * .5f));

          trCoinCopy.GetComponent<RectTransform>().DOAnchorPos(v2FinalPos, .5f).SetEase(Ease.InCubic)
               .OnComplete(() =>
               {
                    Effect_Controller.instance.DO_CoinUI();
                    Audio_Manager.instance.Play(10, 1);
                    // Coins are added only when the flight ends, after Show scheduled it at 2.5 s, and
                    // saved then, as OK may have closed the popup during the flight.
                    Game_Controller.instance.AddCoin(rewardElements[indexDay].price);
                    Game_Controller.instance.SaveCoins();
                    trCoinCopy.gameObject.SetActive(false);
               });
     }

     private void GiveSkin()
     {
          Skin skin = Skin_Controller.instance.Get_Skin(rewardElements[indexDay].ID);
          UISkin uiSkin = UI_Controller.instance.GetUISkin(skin.ID);
          uiSkin.Unlock();
          uiSkin.Set_Notify();

          goNotifySkins.SetActive(true);
     }

     private void EffectOn()
     {
          rewardElements[indexDay].cgDay.transform.Find("psCoinUI").GetComponent<ParticleSystem>().Play();
          rewardElements[indexDay].cgDay.transform.Find("imgBack").GetComponent<Image>().color = colorActive;
     }

     private void AutoHide()
     {
          // AutoHide skips this if OK already hid the popup, so Hide and DailyCloseCallback don't
          // run a second time.
          if (!canvasPopUps.enabled)
               return;

          Hide();
          UI_Controller.instance.DailyCloseCallback();
     }

     private void DoHide()
     {
          for (int i = 0; i < rewardElements.Length; i++)
          {
               // Resetting to transparent lets the next Show fade the cards in again.
               rewardElements[i].cgDay.alpha = 0;
          }

          canvasPopUps.enabled = false;
     }
}
