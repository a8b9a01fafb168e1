/*
 * Keeps the inspector-set list of environments, stores the selected one's ID in PlayerPrefs and
 * raises OnEnviroUpdate when a selection is loaded or changed. Only on first launch, when the
 * "Enviro" key is missing, does Awake reset every environment's key to 0, unlock the first and
 * make it current. On later launches Load_currentEnviro must be called to fill enviroCurrent.
 * Lookups match IDs as strings, and the first match wins.
 */
using UnityEngine;

namespace DeepJump
{
    public class Enviro_Controller : MonoBehaviour
    {
        #region Events
        /// <summary>
        /// Raised with the chosen Enviro by Load_currentEnviro and Set_currentEnviro, never when a
        /// lookup fails.
        /// </summary>
        public event EnviroDel OnEnviroUpdate;
        #endregion

        #region StaticFields
        public static Enviro_Controller instance;
        #endregion

        #region SerializedFields
        [SerializeField]
        private Enviro[] enviros;
        #endregion

        #region Fields
        private Enviro enviroCurrent;
        #endregion

        void Awake()
        {
            instance = this;


            //If it's the first time the game launches and no Enviros are saved, save them.
            if (!PlayerPrefs.HasKey("Enviro"))
            {
                // Marker key that keeps this first-launch setup from running again.
                PlayerPrefs.SetInt("Enviro", 1);

                for (int i = 0; i < enviros.Length; i++)
                    PlayerPrefs.SetInt(enviros[i].ID, 0);

                enviroCurrent = enviros[0];
                enviroCurrent.Unlock();
                PlayerPrefs.SetString("Enviro.current", enviroCurrent.ID);
            }
        }

        #region LoadAndSave

        public void Load_currentEnviro()
        {
            string id = PlayerPrefs.GetString("Enviro.current");

            for (int i = 0; i < enviros.Length; i++)
            {
                if (enviros[i].ID == id)
                {
                    enviroCurrent = enviros[i];

                    if (OnEnviroUpdate != null)
                        OnEnviroUpdate(enviroCurrent);
                    return;
                }
            }

            // An unknown stored ID leaves no current environment and raises no event;
            // Get_CurrentEnviroIndex then returns -1.
            enviroCurrent = null;
        }

        /// <summary>
        /// An unknown id changes nothing and saves nothing.
        /// </summary>
        public void Set_currentEnviro(string id)
        {
            for (int i = 0; i < enviros.Length; i++)
            {
                if (enviros[i].ID == id)
                {
                    enviroCurrent = enviros[i];
                    PlayerPrefs.SetString("Enviro.current", enviroCurrent.ID);

                    if (OnEnviroUpdate != null)
                        OnEnviroUpdate(enviroCurrent);
                    break;
                }
            }
        }
        #endregion

        #region Actions & Checks
        public int Get_UnlockedEnviroCount()
        {
            int c = 0;
            for (int i = 0; i < enviros.Length; i++)
                if (!enviros[i].Is_Locked())
                    c++;
            return c;
        }

        /// <summary>
        /// Compares references, and returns -1 when nothing is selected.
        /// </summary>
        public int Get_CurrentEnviroIndex()
        {
            for (int i = 0; i < enviros.Length; i++)
                if (enviros[i] == enviroCurrent)
                    return i;
            return -1;
        }
        #endregion

        #region Getters
        public Enviro Get_currentEnviro()
        {
            return enviroCurrent;
        }

        public Enviro Get_Enviro(string id)
        {
            for (int i = 0; i < enviros.Length; i++)
                if (enviros[i].ID == id)
                    return enviros[i];
            return null;
        }

        public Enviro Get_Enviro(int index)
        {
            // Has no bounds check, so an index outside the array throws.
            return enviros[index];
        }

        public Enviro[] Get_EnviroAll()
        {
            // Returns the array itself, so changes made by callers affect this controller.
            return enviros;
        }
        #endregion
    }
}
