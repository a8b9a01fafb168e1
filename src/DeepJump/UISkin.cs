using UnityEngine;
using UnityEngine.UI;

namespace DeepJump
{
    /// <summary>
    /// One item of the skins shop: the skin's picture, its price, and its lock, selection and
    /// notification marks. A click hands the item to UI_Controller.SelectSkinUI.
    /// </summary>
    public class UISkin : MonoBehaviour
    {
        #region SerializedFields
        [SerializeField]
        private string ID;
        // 0 means the skin cannot be bought: it is won through the levels or the daily reward.
        [SerializeField]
        private int price;
        [SerializeField]
        private bool dailySkin;

        [Space(10)]
        [SerializeField]
        private Button btnSelect;
        [SerializeField]
        private Image imgSkin;
        [SerializeField]
        private GameObject goLock;
        [SerializeField]
        private GameObject goPrice;
        [SerializeField]
        private Text txtPrice;
        [SerializeField]
        private GameObject goSelection;
        [SerializeField]
        private GameObject goNotify;
        #endregion

        private void Awake()
        {
            btnSelect.onClick.AddListener(() => { UI_Controller.instance.SelectSkinUI(this); });
            txtPrice.text = price.ToString();
        }

        public string Get_ID()
        {
            return ID;
        }

        public void Set_Data(Sprite _sprite, Vector2 _imageSize)
        {
            imgSkin.sprite = _sprite;
            imgSkin.GetComponent<RectTransform>().sizeDelta = _imageSize;
        }

        /// <summary>
        /// A locked item shows its lock, and its price when it can be bought.
        /// </summary>
        public void Update_State(bool _locked)
        {
            goLock.SetActive(_locked);
            goPrice.SetActive(_locked && HasPrice() && !dailySkin);
        }

        public void Enable_Selection()
        {
            goSelection.SetActive(true);
        }

        public void Disable_Selection()
        {
            goSelection.SetActive(false);
        }

        public bool HasPrice()
        {
            return price > 0;
        }

        public int GetPrice()
        {
            return price;
        }

        public bool IsDailySkin()
        {
            return dailySkin;
        }

        public void Set_Notify()
        {
            goNotify.SetActive(true);
        }

        public void Remove_Notify()
        {
            goNotify.SetActive(false);
        }

        public void Unlock()
        {
            Skin_Controller.instance.Get_Skin(ID).Unlock();
            Update_State(false);
        }
    }
}
