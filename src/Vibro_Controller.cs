/*
 * Gates device vibration behind a flag and keeps the on/off choice in PlayerPrefs.
 */
using UnityEngine;

public class Vibro_Controller : MonoBehaviour
{
	#region VARIABLES
	public static Vibro_Controller instance;
	/// <summary>
	/// Starts false, and only Vibrate_ON sets it true, so vibration stays off until that call.
	/// </summary>
	private bool vibrate;
	#endregion

	#region UNITY FUNCTIONS
	void Awake()
	{
		instance = this;

		if(!PlayerPrefs.HasKey("Settings.vibro"))
			PlayerPrefs.SetInt("Settings.vibro", 1);
	}
	#endregion

	#region PUBLIC FUNCTIONS
	public void Vibrate_Soft()
	{
		if(!vibrate) return;
	}

	public void Vibrate_Medium()
	{
		if(!vibrate) return;
	}

	public void Vibrate_High()
	{
		if(!vibrate) return;
		// Only this method calls the device vibration.
		Handheld.Vibrate ();
	}

	public void Vibrate_ON()
	{
		vibrate = true;
		PlayerPrefs.SetInt("Settings.vibro", 1);
	}

	public void Vibrate_OFF()
	{
		vibrate = false;
		PlayerPrefs.SetInt("Settings.vibro", 0);
	}

	public bool Is_Muted()
	{
		// Reads the saved setting, not the vibrate field.
		if(PlayerPrefs.GetInt("Settings.vibro") == 1)
			return false;
		else
			return true;
	}
	#endregion
}
