/*
 * Plays the visual feedback for game events: water and ground splashes, particle auras, a
 * sun-light flash, a fading tube glow, floating score and "perfect" texts, "2X" badges and
 * breaking tiles. Other code reaches it through the static instance that Awake sets, and Start
 * must run before DO_ScoreFX, DO_TubeGradientFX or DO_TileBlow because they use the material,
 * ready flags and tile list it creates. Colors are read at each call from Color_Controller's
 * active data or the current skin. Score texts and 2X sprites work as small pools, where a call
 * takes the first free slot and shows nothing if all are busy. Spawned tile blowers are parked in
 * a trash container that CleanUP empties.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace DeepJump
{
    public class Effect_Controller : MonoBehaviour
    {
        #region StaticFields
        /// <summary>
        /// Assigned in Awake, so if several of these exist the last one to wake is the one callers
        /// reach.
        /// </summary>
        public static Effect_Controller instance;
        #endregion

        #region SerializedFields
        /// <summary>
        /// Parent for splash particles spawned by DO_SplashFX.
        /// </summary>
        [SerializeField]
        private Transform trActiveContainer;
        /// <summary>
        /// Tile blowers are moved here 3 s after spawning, and CleanUP destroys every child it
        /// holds.
        /// </summary>
        [SerializeField]
        private Transform trFXTrashContainer;
        /// <summary>
        /// Parent for hit and perfect splashes; its first child is the parent for line auras, so it
        /// needs at least one child.
        /// </summary>
        [SerializeField]
        private Transform trPivot;

        /// <summary>
        /// Set as trigger collider slot 0 on every splash particle.
        /// </summary>
        public Collider collGround;

        //-------------------

        [Space(10)]
        [Header("_Prefabs_")]
        [SerializeField]
        private GameObject goPrefHitParticle;
        [SerializeField]
        private GameObject goPrefPerfectParticle;
        [SerializeField]
        private GameObject goPrefSplashParticle;
        [SerializeField]
        private GameObject goPrefWaterSplash;
        [SerializeField]
        private GameObject goPrefLineAura;
        /// <summary>
        /// Indexed by the FloorType value cast to int, so the order must follow the enum and cover
        /// every value passed in.
        /// </summary>
        [SerializeField]
        private GameObject[] goPrefTileBlower_s;

        //----------------

        [Space(10)]
        [Header("_FX_")]

        [SerializeField]
        private ParticleSystem particleFinish;
        [SerializeField]
        private ParticleSystem partilceGroundAura;
        [SerializeField]
        private ParticleSystem particlePlatformAura;
        [SerializeField]
        private ParticleSystem particlePlatformLine;
        [SerializeField]
        private ParticleSystem particlePerfect;
        [SerializeField]
        private ParticleSystem particleCoinUI;
        [SerializeField]
        private Light lightSun;
        [SerializeField]
        private Renderer rendTubeFX;
        [SerializeField]
        private Sprite[] lineSprites;

        //---------------------

        [Space(10)]
        [Header("_Scores_")]

        [SerializeField]
        private Transform[] trAnchors;
        /// <summary>
        /// Pool of floating score texts; slot i is free while textReadyArray[i] is true, and each
        /// text starts at trAnchors[1], so that array needs at least two entries.
        /// </summary>
        [SerializeField]
        private TextMesh[] tmeshArray;
        [SerializeField]
        private TextMesh tmeshPerfect;
        /// <summary>
        /// Pool of 2X badges, where a disabled renderer marks a free slot.
        /// </summary>
        [SerializeField]
        private SpriteRenderer[] srend_2X_Array;
        [SerializeField]
        private SpriteRenderer spPerfect;
        /// <summary>
        /// Shown by DO_TextPerfectFX outside a perfect streak; spritePerfect2 is shown during one.
        /// </summary>
        [SerializeField]
        private Sprite spritePerfect1;
        [SerializeField]
        private Sprite spritePerfect2;
        #endregion

        #region Fields
        /// <summary>
        /// Same length as tmeshArray, filled with true in Start; a slot is false from the moment
        /// DO_ScoreFX takes it until its fade ends.
        /// </summary>
        private bool[] textReadyArray;

        //----------------

        private Material matTubeFX;

        //----------------

        private List<TileBlower> tileList;
        #endregion

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // Renderer.material gives this renderer its own material instance; caching it lets the
            // fades and DOKill calls act on one object.
            matTubeFX = rendTubeFX.material;

            textReadyArray = new bool[tmeshArray.Length];
            for (int i = 0; i < textReadyArray.Length; i++)
                textReadyArray[i] = true;

            tileList = new List<TileBlower>();
        }

        

        /// <summary>
        /// Spawns a water splash at _p in the active tile color under trPivot; WaterSplash.Process
        /// gets true here, while DO_PerfectFX passes false.
        /// </summary>
        public void DO_HitFX(Vector3 _p, int _count)
        {
            GameObject go = Instantiate(goPrefWaterSplash);
            Color color = Color_Controller.instance.Get_ActiveData().colorTile.colorMain;
            go.transform.parent = trPivot;
            go.GetComponent<WaterSplash>().Process(_p, color, true);
        }

        public void DO_FinishFX()
        {
            // Invoke looks the method up by name, so the string must match the private method
            // below; it starts 0.2 s later.
            Invoke("DO_FinishFX_Delayed", 0.2f);
        }

        public void DO_GroundFX()
        {
            // MainModule is a struct view onto the particle system, so setting its properties
            // changes the system itself.
            ParticleSystem.MainModule main = partilceGroundAura.main;
            main.startColor = Skin_Controller.instance.Get_currentSkin().colorFXAura;
            //
            partilceGroundAura.Play();
        }

        public void DO_PlatformFX(int _stage = 0)
        {
            //Perfect Aura
            ParticleSystem.MainModule main = particlePlatformAura.main;
            //
            main.startSizeX = 2.3f + _stage * 0.15f;
            // The aura grows 0.15 per stage: stage 0 gives 2.3, stage 4 gives 2.9.
            main.startSizeY = 2.3f + _stage * 0.15f;
            main.startSizeZ = 1;
            //
            Color color = Color_Controller.instance.Get_ActiveData().colorTile.colorMain;
            color.a = 0.2f;
            main.startColor = color;
            //
            particlePlatformAura.Play();
        }

        public void DO_PerfectFX(Vector3 _p, int _stage, int _count)
        {
            // Flashes the light to 1 + 0.2 × stage in 0.1 s, then back to 1 in 0.3 s; stage 3
            // peaks at 1.6.
            lightSun.DOIntensity(1 + _stage * 0.2f, 0.1f).OnComplete(()=> {
                lightSun.DOIntensity(1, 0.3f);
            });

            //=================

            GameObject go = Instantiate(goPrefPerfectParticle);
            Color color = Color_Controller.instance.Get_ActiveData().colorTile.colorMain;
            go.transform.parent = trPivot;
            go.GetComponent<WaterSplash>().Process(_p, color, false);
            //
            DO_TubeGradientFX(_stage);

            //Line Aura
            GameObject goLineAura = Instantiate(goPrefLineAura);
            // Setting transform.parent keeps the world position, so the aura stays at the world
            // origin after being parented.
            goLineAura.transform.position = new Vector3(0, 0, 0);
            goLineAura.transform.parent = trPivot.GetChild(0);
            goLineAura.GetComponent<ParticleSystem>().Play();
        }

        public void DO_SplashFX(Vector3 v, Skin skin)
        {
            GameObject go = Instantiate(goPrefSplashParticle);
            // Snaps the splash to ground height y = 0 under v.
            go.transform.position = new Vector3(v.x, 0, v.z);
            go.transform.parent = trActiveContainer;
            ParticleSystem particle = go.GetComponent<ParticleSystem>();
            //main
            ParticleSystem.MainModule main = particle.main;
            main.startColor = skin.colorFXSplash;
            //ground collider
            particle.trigger.SetCollider(0, collGround);
            //
            //particle refraction
            ParticleSystem par1 = go.transform.GetChild(0).GetComponent<ParticleSystem>();
            // The prefab needs at least two child particle systems: the first takes
            // colorFXSplash2, the second copies the main splash color.
            ParticleSystem par2 = go.transform.GetChild(1).GetComponent<ParticleSystem>();
            ParticleSystem.MainModule main1 = par1.main;
            ParticleSystem.MainModule main2 = par2.main;
            main1.startColor = skin.colorFXSplash2;
            main2.startColor = main.startColor;

            particle.Play();
        }

        /// <summary>
        /// Takes the first ready text slot; if every slot is still fading, the call shows nothing.
        /// </summary>
        public void DO_ScoreFX(int _score)
        {
            Color color = Color_Controller.instance.Get_ActiveData().colorText3D;
            // Same RGB with alpha 0, the target of the final fade.
            Color _opacity = new Color(color.r, color.g, color.b, 0);

            for (int i = 0; i < tmeshArray.Length; i++)
            {
                if (textReadyArray[i])
                {
                    textReadyArray[i] = false;
                    //Reset position
                    tmeshArray[i].transform.position = trAnchors[1].position;

                    // Starts at the anchor's world position, then eases local Y toward -0.2 over
                    // 0.7 s.
                    tmeshArray[i].transform.DOLocalMoveY(-0.2f, 0.7f).SetEase(Ease.OutQuint);
                    //Reset Scale
                    tmeshArray[i].transform.localScale = Vector3.one * 0.7f;
                    tmeshArray[i].transform.localEulerAngles = Vector3.zero;
                    tmeshArray[i].transform.DOScale(1.1f, 0.7f).SetEase(Ease.OutQuint);
                    //
                    tmeshArray[i].characterSize = 0.02f;
                    tmeshArray[i].text = "+" + _score.ToString();
                    tmeshArray[i].color = color;//
                    tmeshArray[i].GetComponent<Renderer>().enabled = true;
                    // Tweening from the color to itself for 0.4 s keeps the text visible, then it
                    // fades out in 0.2 s. The lambdas share the loop variable i, which keeps the
                    // chosen index only because break leaves the loop straight after.
                    DOTween.To(() => tmeshArray[i].color, x => tmeshArray[i].color = x, color, 0.4f).SetEase(Ease.OutQuad).OnComplete(() =>
                    {
                        DOTween.To(() => tmeshArray[i].color, x => tmeshArray[i].color = x, _opacity, 0.2f).OnComplete(() =>
                        {
                            // The slot is freed only after the fade ends, about 0.6 s after the
                            // call.
                            textReadyArray[i] = true;
                            tmeshArray[i].GetComponent<Renderer>().enabled = false;
                        });
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Alpha rises 0.05 per stage and the tube stretches 5 per stage: stage 2 gives alpha 0.3
        /// and Z scale 25. Stage 4 also fades more slowly, over 1.5 s.
        /// </summary>
        public void DO_TubeGradientFX(int _stage)
        {
            Color color = Color_Controller.instance.Get_ActiveData().colorFXTube;
            color.a = 0.2f + _stage * 0.05f;
            //
            float fadeTime = 1;

            if (_stage == 4)
                fadeTime = 1.5f;
            //
            rendTubeFX.enabled = true;
            rendTubeFX.transform.DOScaleZ(15f + _stage * 5, 0.1f).SetEase(Ease.OutQuart);
            //
            matTubeFX.DOKill();
            // The shader must expose a _TintColor property; the fade below drives its alpha to 0.
            matTubeFX.SetColor("_TintColor", color);
            matTubeFX.DOFade(0, "_TintColor", fadeTime).SetEase(Ease.OutCubic).OnComplete(() =>
            {

            });
        }

        public void DO_TextPerfectFX()
        {
            Color color = Color.white;
            Color _opacity = new Color(1, 1, 1, 0);


            spPerfect.sprite = spritePerfect1;
            // InPerfect picks both the sprite and its size: 0.06 growing to 0.08 in a perfect
            // streak, otherwise 0.04 growing to 0.065.
            if (Game_Controller.instance.InPerfect())
                spPerfect.sprite = spritePerfect2;
            //Reset position

            if (Game_Controller.instance.InPerfect())
                spPerfect.transform.localScale = Vector3.one * 0.06f;
            else
                spPerfect.transform.localScale = Vector3.one * 0.04f;

            // Placed in world space before the local Y tween, as with the score texts.
            spPerfect.transform.position = new Vector3(0, 0, -0.45f);


            spPerfect.transform.DOLocalMoveY(-0.2f, 0.7f).SetEase(Ease.OutQuint);

            //Reset Scale

            if (Game_Controller.instance.InPerfect())
                spPerfect.transform.DOScale(0.08f, 0.7f).SetEase(Ease.OutQuint);
            else
                spPerfect.transform.DOScale(0.065f, 0.7f).SetEase(Ease.OutQuint);
            //
            spPerfect.color = color;
            
            // Holds white for 0.3 s, then fades to transparent in 0.3 s.
            spPerfect.DOColor(color, 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                spPerfect.DOColor(_opacity, 0.3f).SetEase(Ease.OutQuad);
            });
        }

        /// <summary>
        /// The first disabled badge is used; if all are enabled the call shows nothing.
        /// </summary>
        public void DO_ScoreDoubleFX()
        {
            for (int i = 0; i < srend_2X_Array.Length; i++)
            {
                if (!srend_2X_Array[i].enabled)
                {
                    srend_2X_Array[i].enabled = true;

                    Color _colorStart = Color.white;
                    _colorStart.a = 0;

                    srend_2X_Array[i].color = _colorStart;
                    srend_2X_Array[i].transform.localPosition = new Vector3(0.3f, 0.6f, 0);
                    srend_2X_Array[i].transform.localScale = Vector3.one * 0.045f;
                    // Starts upside down and turns toward a whole-degree angle from -20 to 19,
                    // because the int Random.Range excludes its maximum.
                    srend_2X_Array[i].transform.localEulerAngles = new Vector3(0, 0, 180);

                    srend_2X_Array[i].transform.DOScale(0.06f, 0.2f).SetEase(Ease.InQuart);
                    srend_2X_Array[i].transform.DOLocalRotate(new Vector3(0, 0, Random.Range(-20, 20)), 0.2f).SetEase(Ease.InQuart);
                    srend_2X_Array[i].DOColor(Color.white, 0.2f).SetEase(Ease.InQuart).OnComplete(() =>
                    {
                        // After the 0.2 s fade-in, it waits 0.2 s, then rises and fades; disabling
                        // it at the end frees the slot.
                        srend_2X_Array[i].transform.DOLocalMove(new Vector3(0, 0.7f, 0), 0.3f).SetEase(Ease.OutQuad).SetDelay(0.2f);
                        srend_2X_Array[i].DOColor(_colorStart, 0.15f).SetEase(Ease.OutQuad).SetDelay(0.2f).OnComplete(() =>
                        {
                            srend_2X_Array[i].enabled = false;
                        });
                    });
                    break;
                }
            }
        }

        public void DO_CoinUI() {
            // Only the height follows the UI coin (plus 0.03); x and z stay at the particle's own
            // position.
            Vector3 v = UI_Controller.instance.GetCoinWorldPos();
            Vector3 v2 = particleCoinUI.transform.position;

            v.x = v2.x;
            v.z = particleCoinUI.transform.position.z;

            v.y += 0.03f;
            particleCoinUI.transform.position = v;
            particleCoinUI.Play();
        }

        //--------------  Tile Blower -------------

        public void DO_TileBlow (FloorType _foorType, bool _perfect = false)
        {
            // The new blower blows and scales down at once, and every earlier blower still active
            // blows again.
            GameObject goBlower = Instantiate(goPrefTileBlower_s[(int)_foorType]);
            goBlower.transform.position = Vector3.zero;
            TileBlower tileBlower = goBlower.GetComponent<TileBlower>();
            tileBlower.Blow();
            tileBlower.ScaleDown();

            if (_perfect)
                tileBlower.RandomizeColors();

            // Entries stay in the list after being deactivated; the activeSelf check skips them,
            // and only CleanUP clears the list.
            for (int i = 0; i < tileList.Count; i++)
                if (tileList[i].gameObject.activeSelf){
                    tileList[i].Blow();
                }

            tileList.Add(tileBlower);

            Run.After (3f, delegate
            {
                // Moving it into the trash container lets CleanUP destroy it.
                goBlower.transform.parent = trFXTrashContainer;
                goBlower.SetActive(false);
            });
        }

        //------------------

        public void Stop_FinishFX()
        {
            // Undoes DO_FinishFX_Delayed, and killing the transform tweens also ends its endless
            // shake loop.
            particleFinish.Stop();
            rendTubeFX.enabled = false;
            rendTubeFX.transform.DOKill();
            rendTubeFX.material.DOKill();
        }

        public void CleanUP()
        {
            // Blowers younger than 3 s leave the list but are not destroyed here; their pending
            // callback later parks them in the trash.
            tileList.Clear();

            foreach (Transform trChild in trFXTrashContainer)
                Destroy(trChild.gameObject);
        }

        private void DO_FinishFX_Delayed()
        {
            particleFinish.Play();
            rendTubeFX.enabled = true;
            rendTubeFX.transform.DOKill();
            matTubeFX.DOKill();

            // Fades the tube alpha to 0.1 after a 0.2 s delay.
            matTubeFX.DOFade(0.1f, "_TintColor", 0.1f).SetDelay(0.2f);

            // Resets the scale because DO_TubeGradientFX may have stretched Z; the shake then
            // loops forever until Stop_FinishFX kills it.
            rendTubeFX.transform.localScale = new Vector3(3.92f, 3.92f, 10);
            rendTubeFX.transform.DOShakeScale(0.1f, new Vector3(0, 0, 5), 10, 90, true).SetLoops(-1, LoopType.Yoyo).OnStepComplete(()=>{
                
            });
        }
    }
}
