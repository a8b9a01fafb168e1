using UnityEngine;
using UnityEngine.UI;

namespace DeepJump
{
    /// <summary>
    /// One item of the environments shop: the environment's picture, its price, and its lock,
    /// selection and notification marks. A click hands the item to UI_Controller.SelectEnviroUI.
    /// </summary>
    public class UIEnviro : MonoBehaviour
    {
        #region SerializedFields
        [SerializeField]
        private string ID;
        // 0 means the environment cannot be bought.
        [SerializeField]
        private int price;

        [Space(10)]
        [SerializeField]
        private Button btnSelect;
        [SerializeField]
        private Image imgEnviro;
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
            btnSelect.onClick.AddListener(() => { UI_Controller.instance.SelectEnviroUI(this); });
            txtPrice.text = price.ToString();
        }

        public string Get_ID()
        {
            return ID;
        }

        public void Set_Data(Sprite _sprite, Vector2 _imageSize)
        {
            imgEnviro.sprite = _sprite;
            imgEnviro.GetComponent<RectTransform>().sizeDelta = _imageSize;
        }

        /// <summary>
        /// A locked item shows its lock, and its price when it can be bought.
        /// </summary>
        public void Update_State(bool _locked)
        {
            goLock.SetActive(_locked);
            goPrice.SetActive(_locked && HasPrice());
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
            Enviro_Controller.instance.Get_Enviro(ID).Unlock();
            Update_State(false);
        }
    }
}
