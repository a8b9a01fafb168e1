/*
 * Manages a list of color themes (ColorData), with the active one chosen by an index kept in
 * PlayerPrefs under "Colors.currentIndex". Set_ActiveData and Set_RandomIndex only change that
 * stored index. Nothing on screen changes until Update_Colors reads the active theme, notifies
 * OnColorUpdate listeners and then writes its colors into UI elements, shared materials, the main
 * camera and RenderSettings. Because the materials are shared assets, each change affects every
 * renderer using them, and in the Unity editor such changes stay on the asset after play mode
 * ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DeepJump
{
    public class Color_Controller : MonoBehaviour
    {
        /// <summary>
        /// Static access point set in Awake; the last instance to wake is kept.
        /// </summary>
        public static Color_Controller instance;
        /// <summary>
        /// Listener signature that receives the theme about to be applied.
        /// </summary>
        public delegate void ColorDel(ColorData data);

        //Settings
        [SerializeField] private ColorData[] colors;

        [Space(10), Header("_Refs_")]
        [SerializeField] private Material matBack;
        [SerializeField] private Material matFloor;
        [SerializeField] private Material matFloorChest;
        [SerializeField] private Material matTile;
        [SerializeField] private Material matTileActive;
        [SerializeField] private Material matTileInactive;
        [SerializeField] private Material matPerfectPoint;
        [SerializeField] private Material matSpike;
        [SerializeField] private Material matOrb;
        [SerializeField] private Material matWall;
        [SerializeField] private Material matButton;
        [SerializeField] private Material matPerfectTube;
        [SerializeField] private Material[] matRandomColors;

        [SerializeField] private SpriteRenderer srendForeGround;
        [SerializeField] private SpriteRenderer srendBlurBack;

        [SerializeField] private Text[] textsUI;
        [SerializeField] private Image imgProgress;
        [SerializeField] private Image imgProgressBack;

        //Callbacks
        public event ColorDel OnColorUpdate;

        //Main
        void Awake()
        {
            instance = this;

            // Seeds the first theme on first launch, so Get_ActiveData always finds a stored
            // index.
            if (!PlayerPrefs.HasKey("Colors.currentIndex"))
                PlayerPrefs.SetInt("Colors.currentIndex", 0);
        }

        //Interface
        public void Set_ActiveData(int _index)
        {
            // Stores the index without checking it; it must lie within colors, since
            // Get_ActiveData uses it directly as an array index.
            PlayerPrefs.SetInt("Colors.currentIndex", _index);
        }

        /// <summary>
        /// Finds the theme's position by equality in colors. If it is not in the list, index 0 is
        /// stored, so the first theme becomes active.
        /// </summary>
        public void Set_ActiveData(ColorData cd)
        {
            //Save Index
                int colorIndex = 0;

                for (int i = 0; i < colors.Length; i++)
                    if (colors[i] == cd)
                    {
                        colorIndex = i;
                        break;
                    }
            //

            PlayerPrefs.SetInt("Colors.currentIndex", colorIndex);
        }

        /// <summary>
        /// Picks a random theme other than the current one. Example: 4 colors with current 2 gives
        /// [0,1,3], and Random.Range(0,3) returns 0, 1 or 2 (max exclusive), so 0, 1 or 3 is
        /// stored. With one color the list is empty and indexing it throws, so at least two themes
        /// are needed.
        /// </summary>
        public void Set_RandomIndex()
        {
            var allColors = new System.Collections.Generic.List<int>();
            for (int i = 0; i < colors.Length; i++)
                allColors.Add(i);

            int current = PlayerPrefs.GetInt("Colors.currentIndex");

            // Removes the value, not the position. If the stored index is outside the list,
            // nothing is removed and the current theme can be picked again.
            allColors.Remove(current);

            int randomInd = allColors[UnityEngine.Random.Range(0, allColors.Count)];

            PlayerPrefs.SetInt("Colors.currentIndex", randomInd);
        }

        public Material Get_MatFLoorChest()
        {
            return matFloorChest;
        }

        /// <summary>
        /// Reads the stored index on each call, so it always reflects the latest Set_ call even
        /// before Update_Colors runs.
        /// </summary>
        public ColorData Get_ActiveData()
        {
            int id = PlayerPrefs.GetInt("Colors.currentIndex");

            return colors[id];
        }

        /// <summary>
        /// Applies the active theme. Listeners are told first, so they run before the materials,
        /// camera and render settings below are changed.
        /// </summary>
        public void Update_Colors()
        {
            //Prepare
                ColorData data = Get_ActiveData();

                //Update all when appearing
                if (OnColorUpdate != null)
                    OnColorUpdate(data);

                //Foreground
                srendBlurBack.enabled = false;

                // The blur sprite is turned off first and turned on again only for these three
                // exact theme names, so switching to any other theme hides it.
                if(data.name == "Color new1" || data.name == "Color new2" || data.name == "Color new3")
                    srendBlurBack.enabled = true;

                //UI Elements
                imgProgress.color = data.colorProgress;
                imgProgressBack.color = data.colorProgressBack;

                // Only the RGB comes from the theme; each text keeps its own alpha, so faded or
                // hidden texts stay that way.
                for (int i = 0; i < textsUI.Length; i++)
                    textsUI[i].color = new Color(data.colorTextUI.r, data.colorTextUI.g, data.colorTextUI.b, textsUI[i].color.a);
            //

            //Material Colors
                //Materials
                    //Floor
                        matFloor.SetColor("_Color", data.colorFloor.colorMain);
                        // The floor always gets its ramp and rim values, while the other toon
                        // materials below set them only when the theme's ramp or rim flag is on.
                        matFloor.SetColor("_HColor", data.colorFloor.colorHighlight);
                        matFloor.SetColor("_SColor", data.colorFloor.colorShadow);

                        matFloor.SetFloat("_RampThreshold", data.colorFloor.thresholdRamp);
                        matFloor.SetFloat("_RampSmooth", data.colorFloor.smoothingRamp);

                        matFloor.SetColor("_RimColor", data.colorFloor.colorRim);
                        matFloor.SetFloat("_RimMin", data.colorFloor.minRim);
                        matFloor.SetFloat("_RimMax", data.colorFloor.maxRim);
                    //

                    //Floor chest
                        matFloorChest.SetColor("_Color", data.colorFloorChest.colorMain);
                        matFloorChest.SetColor("_HColor", data.colorFloorChest.colorHighlight);
                        matFloorChest.SetColor("_SColor", data.colorFloorChest.colorShadow);

                        // When a flag is off these properties are left alone, so the material
                        // keeps whatever values an earlier theme or the asset itself gave it.
                        if(data.colorFloorChest.ramp)
                        {
                            matFloorChest.SetFloat("_RampThreshold", data.colorFloorChest.thresholdRamp);
                            matFloorChest.SetFloat("_RampSmooth", data.colorFloorChest.smoothingRamp);
                        }
                        if(data.colorFloorChest.rim)
                        {
                            matFloorChest.SetColor("_RimColor", data.colorFloorChest.colorRim);
                            matFloorChest.SetFloat("_RimMin", data.colorFloorChest.minRim);
                            matFloorChest.SetFloat("_RimMax", data.colorFloorChest.maxRim);
                        }
                    //

                    //Tile
                        matTile.SetColor("_Color", data.colorTile.colorMain);
                        // The tile material is driven by specular and emission properties rather
                        // than the highlight/shadow/ramp set the other materials use.
                        matTile.SetColor("_SpecColor", data.colorTile.colorSpecular);
                        matTile.SetColor("_Emission", data.colorTile.colorEmissive);
                        matTile.SetFloat("_Shininess", data.colorTile.Shininess);
                        // The perfect tube's emission uses the same perfect-point color as
                        // matPerfectPoint, so both always match.
                        matPerfectTube.SetColor("_EmisColor", data.colorPerfectPoint);

                        // Active and inactive tiles get only main, highlight and shadow colors;
                        // their ramp and rim values are never changed here.
                        matTileActive.SetColor("_Color", data.colorTileActive.colorMain);
                        matTileActive.SetColor("_HColor", data.colorTileActive.colorHighlight);
                        matTileActive.SetColor("_SColor", data.colorTileActive.colorShadow);

                        matTileInactive.SetColor("_Color", data.colorTileInactive.colorMain);
                        matTileInactive.SetColor("_HColor", data.colorTileInactive.colorHighlight);
                        matTileInactive.SetColor("_SColor", data.colorTileInactive.colorShadow);
                    //

                    //Perfect Point
                        matPerfectPoint.SetColor("_Emission", data.colorPerfectPoint);
                    //

                    //Spike
                        matSpike.SetColor("_Color", data.colorsSpike.colorMain);
                        matSpike.SetColor("_HColor", data.colorsSpike.colorHighlight);
                        matSpike.SetColor("_SColor", data.colorsSpike.colorShadow);

                        // Same conditional ramp and rim pattern as the floor chest; the orb and
                        // button blocks below follow it too.
                        if (data.colorsSpike.ramp) 
                        {
                            matSpike.SetFloat("_RampThreshold", data.colorsSpike.thresholdRamp);
                            matSpike.SetFloat("_RampSmooth", data.colorsSpike.smoothingRamp);
                        }

                        if(data.colorsSpike.rim)
                        {
                            matSpike.SetColor("_RimColor", data.colorsSpike.colorRim);
                            matSpike.SetFloat("_RimMin", data.colorsSpike.minRim);
                            matSpike.SetFloat("_RimMax", data.colorsSpike.maxRim);
                        }
                    //

                    //Orb
                        matOrb.SetColor("_Color", data.colorsOrb.colorMain);
                        matOrb.SetColor("_HColor", data.colorsOrb.colorHighlight);
                        matOrb.SetColor("_SColor", data.colorsOrb.colorShadow);

                        if (data.colorsOrb.ramp)
                        {
                            matOrb.SetFloat("_RampThreshold", data.colorsOrb.thresholdRamp);
                            matOrb.SetFloat("_RampSmooth", data.colorsOrb.smoothingRamp);
                        }

                        if (data.colorsOrb.rim)
                        {
                            matOrb.SetColor("_RimColor", data.colorsOrb.colorRim);
                            matOrb.SetFloat("_RimMin", data.colorsOrb.minRim);
                            matOrb.SetFloat("_RimMax", data.colorsOrb.maxRim);
                        }
                    //

                    //Button
                        matButton.SetColor("_Color", data.colorsButton.colorMain);
                        matButton.SetColor("_HColor", data.colorsButton.colorHighlight);
                        matButton.SetColor("_SColor", data.colorsButton.colorShadow);

                        if (data.colorsButton.ramp)
                        {
                            matButton.SetFloat("_RampThreshold", data.colorsButton.thresholdRamp);
                            matButton.SetFloat("_RampSmooth", data.colorsButton.smoothingRamp);
                        }

                        if (data.colorsButton.rim)
                        {
                            matButton.SetColor("_RimColor", data.colorsButton.colorRim);
                            matButton.SetFloat("_RimMin", data.colorsButton.minRim);
                            matButton.SetFloat("_RimMax", data.colorsButton.maxRim);
                        }
                    //

                //Camera
                    Camera.main.backgroundColor = data.colorFog;
                //

                //Render Settings
                    RenderSettings.fogColor = data.colorFog;
                    // The camera background and fog both use colorFog, so the distance fades into
                    // the background. Sky, equator and ground ambient colors take effect when the
                    // scene's ambient mode is gradient (trilight).
                    RenderSettings.ambientSkyColor = data.colorSky;
                    RenderSettings.ambientEquatorColor = data.colorEquator;
                    RenderSettings.ambientGroundColor = data.colorGround;
                    // Tints the foreground sprite on top of the scene with the theme's color.
                    srendForeGround.color = data.colorForeground;
                //

                //Back
                    matBack.SetColor("_Color", data.colorBackMain);
                    // The background material gets main, highlight and shadow colors taken from
                    // separate theme fields rather than a grouped material entry.
                    matBack.SetColor("_HColor", data.colorBackHighlight);
                    matBack.SetColor("_SColor", data.colorBackShadow);
                //

            //
        }
    }
}
