using UnityEngine;

/// <summary>
/// Sound effects by index in the clip list; AudioID names the entries played by name.
/// </summary>
public enum AudioID
{
	Unlock = 11,
	UnlockSkin = 12
}

/// <summary>
/// Plays the game's sound effects once each on one source: clips by index, the button click, the
/// combo stages and the perfect-run clips. The on/off setting is kept under "Settings.audio"
/// (1 on, 0 muted); while muted nothing is played.
/// </summary>
public class Audio_Manager : MonoBehaviour
{
	#region VARIABLES
	public static Audio_Manager instance;

	[SerializeField] private AudioSource source;
	[SerializeField] private AudioClip[] clips;
	[SerializeField] private AudioClip clipUI;
	// One clip per combo stage, 0 to 3.
	[SerializeField] private AudioClip[] clipsCombo;
	// One clip per perfect run; each finished run moves on to the next, then starts over.
	[SerializeField] private AudioClip[] clipsPerfect;

	private int indexPerfect;
	#endregion

	#region UNITY FUNCTIONS
	void Awake()
	{
		instance = this;

		if(!PlayerPrefs.HasKey("Settings.audio"))
			PlayerPrefs.SetInt("Settings.audio", 1);
	}
	#endregion

	#region PUBLIC FUNCTIONS
	public void Play(int id, float volume = 1)
	{
		PlayClip(clips[id], volume);
	}

	public void Play(AudioID id, float volume)
	{
		Play((int)id, volume);
	}

	public void PlayUI()
	{
		PlayClip(clipUI, 1);
	}

	public void PlayCombo(int stage)
	{
		PlayClip(clipsCombo[stage], 1);
	}

	public void PlayPerfect()
	{
		PlayClip(clipsPerfect[indexPerfect], 1);
	}

	/// <summary>
	/// Called when a perfect run ends: the next run plays the next perfect clip.
	/// </summary>
	public void IncrementCombo()
	{
		indexPerfect++;

		if(indexPerfect >= clipsPerfect.Length)
			indexPerfect = 0;
	}

	public void Mute(bool b)
	{
		source.mute = b;

		if(b)
			PlayerPrefs.SetInt("Settings.audio", 0);
		else
			PlayerPrefs.SetInt("Settings.audio", 1);
	}

	public bool Is_Muted()
	{
		if(PlayerPrefs.GetInt("Settings.audio") == 1)
			return false;
		else
			return true;
	}
	#endregion

	#region PRIVATE FUNCTIONS
	private void PlayClip(AudioClip clip, float volume)
	{
		if(Is_Muted()) return;

		source.PlayOneShot(clip, volume);
	}
	#endregion
}
