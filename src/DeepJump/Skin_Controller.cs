/*
 * Keeps the list of skins and which one is current, stores the current id in PlayerPrefs, and
 * tells listeners through OnSkinUpdate whenever the current skin is loaded or changed. Awake seeds
 * the saved data on the first run. On later runs skinCurrent stays unset until Load_currentSkin
 * reads the saved id. The remaining methods scan the skins array to count, find or pick skins by
 * their lock state. The non-priced checks cover only the first 24 entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DeepJump
{
	public class Skin_Controller : MonoBehaviour
	{
		#region VARIABLES
		public static Skin_Controller instance;

		//base set must conatains 24 items
		//exept special
		[SerializeField] private Skin[] skins;
		private Skin skinCurrent;

		public delegate void SkinDel(Skin _skin);
    	public event SkinDel OnSkinUpdate;
		#endregion

		#region UNITY FUNCTIONS
		void Awake()
		{
			instance = this;

			//инициализация при первом запуске игры
			if(!PlayerPrefs.HasKey("Skins"))
			{ 
				// The marker is set first so this block runs only once. Every skin key starts at
				// 0, then the first skin is unlocked and made current.
				PlayerPrefs.SetInt("Skins", 1);

				for(int i=0; i<skins.Length; i++)
				{
					PlayerPrefs.SetInt(skins[i].ID, 0);
				}

				skinCurrent = skins[0];
				skinCurrent.Unlock();
				PlayerPrefs.SetString("Skins.current", skinCurrent.ID);
			}
		}
		#endregion

		#region PUBLIC FUNCTIONS
		public void Load_currentSkin()
		{
			string s = PlayerPrefs.GetString("Skins.current");

			for(int i=0; i < skins.Length; i++)
			{
				if(skins[i].ID == s)
				{
					skinCurrent = skins[i];

					// The event fires only when the saved id matches. A missing id leaves
					// skinCurrent null and raises no event.
					if(OnSkinUpdate != null) OnSkinUpdate(skinCurrent);

					return;
				}
			}

			//if not found
			skinCurrent = null;
		}

		public void Set_currentSkin(string id)
		{
			for(int i=0; i < skins.Length; i++)
			{
				if(skins[i].ID == id)
				{
					skinCurrent = skins[i];
					// An unknown id changes nothing: neither the saved id nor the current skin
					// changes, and no event is raised.
					PlayerPrefs.SetString("Skins.current", skinCurrent.ID);
					
					if(OnSkinUpdate != null) OnSkinUpdate(skinCurrent);

					break;
				}
			}
		}

		public bool Is_AllSkinsUnlocked()
		{
			int lock_count = 0;
			for(int i=0; i<skins.Length; i++)
			{
				if(skins[i].Is_Locked()) lock_count++;
			}

			if(lock_count == 0) return true;

			return false;
		}

		public bool Is_AllNonPricedSkinsUnlocked()
		{
			int lock_count = 0;
			// Assumes at least 24 skins. Entries from index 24 onward are left out of this check.
			for(int i=0; i<24; i++)
			{
				if(skins[i].Is_Locked()) lock_count++;
			}

			if(lock_count == 0) return true;

			return false;
		}

		public int Get_UnlockedSkinsCount()
		{
			int i = 0;
			for(int j=0; j<skins.Length; j++)
			{
				if(!skins[j].Is_Locked()) i++;
			}

			return i;
		}

		public int Get_NonPricedUnlockedSkinsCount()
		{
			int i = 0;
			for(int j=0; j<24; j++)
			{
				if(!skins[j].Is_Locked()) i++;
			}

			return i;
		}

		public int Get_CurrentSkinIndex()
		{
			for(int i=0; i<skins.Length; i++)
			{
				if(skins[i] == skinCurrent) return i;
			}

			// Returns -1 when skinCurrent is null or not in the array.
			return -1;
		}

		public Skin Get_currentSkin()
		{
			return skinCurrent;
		}

		public Skin Get_Skin(string id)
		{
			
			for(int i=0; i<skins.Length; i++)
			{
				if(skins[i].ID == id) return skins[i];
			}

			return null;
		}

		public Skin Get_Skin(int index)
		{
			return skins[index];
		}

		public Skin Get_RandomLockedSkin()
		{
			List<Skin> locked_list = new List<Skin>();
			for(int i=0; i<skins.Length; i++)
			{
				if(skins[i].Is_Locked()) 
				{
					locked_list.Add(skins[i]);
				}
			}

			// Returns null when every skin is already unlocked.
			if(locked_list.Count == 0) return null;

			return locked_list[Random.Range(0, locked_list.Count)];
		}

		public Skin[] Get_Skins()
		{
			// The array itself is returned, so changes that callers make to it change this
			// controller's list.
			return skins;
		}
		#endregion
	}
}
