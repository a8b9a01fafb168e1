using UnityEngine;

namespace DeepJump
{
    /// <summary>
    /// A ball skin: its shop picture, ball prefab, effect colours and colour theme. Locked or
    /// unlocked is kept in PlayerPrefs under the skin's ID (0 locked, 1 unlocked).
    /// </summary>
    public class Skin : ScriptableObject
    {
        public string ID;

        [Header("_UI_")]
        public Sprite spriteUI;
        public Vector2 imageSize = new Vector2(100f, 100f);

        [Header("_3D_")]
        public GameObject pref_Ball;

        [Header("_FX_")]
        public Color colorFXAura;
        public Color colorFXSplash;
        public Color colorFXSplash2;

        [Space(10)]
        public ColorData colorData;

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
