using UnityEngine;

namespace DeepJump
{
    /// <summary>
    /// Handler signature for Enviro_Controller.OnEnviroUpdate; gets the environment now current.
    /// </summary>
    public delegate void EnviroDel(Enviro _enviro);

    /// <summary>
    /// A background environment: its static and dynamic content, how far the dynamic content
    /// climbs per floor, whether it follows the tower's turning, and its shop picture. Locked or
    /// unlocked is kept in PlayerPrefs under its ID (0 locked, 1 unlocked).
    /// </summary>
    public class Enviro : ScriptableObject
    {
        public string ID;

        [Header("_Content_")]
        public GameObject goPrefStatic;
        public GameObject goPrefDynamic;
        public float heightStep;
        public bool parallax;

        [Header("_UI_")]
        public Sprite spriteUI;
        public Vector2 imageSize = new Vector2(100f, 100f);

        public void Unlock()
        {
            PlayerPrefs.SetInt(ID, 1);
        }

        public bool Is_Locked()
        {
            return PlayerPrefs.GetInt(ID) == 0;
        }
    }
}
