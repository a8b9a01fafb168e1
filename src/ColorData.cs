using System;
using UnityEngine;

/// <summary>
/// One colour theme: the colours Color_Controller puts on the shared materials, the render
/// settings and the UI, and that the effects and particles read.
/// </summary>
public class ColorData : ScriptableObject
{
    /// <summary>
    /// Colours of a toon-shaded material: main, highlight and shadow, with optional ramp and rim
    /// settings that are applied only when their flag is on.
    /// </summary>
    [Serializable]
    public class ShadedColors
    {
        public Color colorMain;
        public Color colorHighlight;
        public Color colorShadow;

        public bool ramp;
        public float thresholdRamp;
        public float smoothingRamp;

        public bool rim;
        public Color colorRim;
        public float minRim;
        public float maxRim;
    }

    /// <summary>
    /// Colours of the specular tile material.
    /// </summary>
    [Serializable]
    public class TileColors
    {
        public Color colorMain;
        public Color colorSpecular;
        public Color colorEmissive;
        public float Shininess;
    }

    #region MATERIALS
    public ShadedColors colorFloor = new ShadedColors();
    public ShadedColors colorFloorChest = new ShadedColors();
    public TileColors colorTile = new TileColors();
    public ShadedColors colorTileActive = new ShadedColors();
    public ShadedColors colorTileInactive = new ShadedColors();
    public ShadedColors colorsSpike = new ShadedColors();
    public ShadedColors colorsOrb = new ShadedColors();
    public ShadedColors colorsButton = new ShadedColors();
    #endregion

    #region COLORS
    public Color colorBackParticle;
    public Color colorProgress;
    public Color colorProgressBack;
    public Color colorTextUI;
    public Color colorPerfectPoint;
    public Color colorFog;
    public Color colorSky;
    public Color colorEquator;
    public Color colorGround;
    public Color colorForeground;
    public Color colorBackMain;
    public Color colorBackHighlight;
    public Color colorBackShadow;
    public Color colorText3D;
    public Color colorFXTube;
    #endregion
}
