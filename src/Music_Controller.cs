/*
 * Plays a playlist of clips through two AudioSources, crossfading from one source to the other as
 * each clip nears its end. Play_Music cancels any running loop coroutine and tweens, then starts
 * Loop. Loop fades in the first clip and then alternates the two sources with DOTween fades. Mute,
 * the low-pass filters and the mixer group are always applied to both sources together, and the
 * mute choice is kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

public class Music_Controller : MonoBehaviour
{
	#region VARIABLES

	public AudioSource a_source;
	public AudioSource b_source;
	public AudioLowPassFilter filter_a;
	public AudioLowPassFilter filter_b;
	public AudioClip[] clips;
	[SerializeField] [Range(0, 1)] private float maxVolume = 0.5f;
	public static Music_Controller instance;

	private IEnumerator loop_enumerator;
	private AudioSource current_source;

	public delegate void MusDel(bool b);
    public event MusDel OnMusicMute;
	#endregion

	#region UNITY FUNCTIONS
	void Awake()
	{
		instance = this;

		if(!PlayerPrefs.HasKey("Settings.music"))
			PlayerPrefs.SetInt("Settings.music", 1);
	}
	#endregion

	#region PUBLIC FUNCTIONS
	public void Play_Music(float fade_lenght, bool loop = true)
	{
		if(loop_enumerator != null) StopCoroutine(loop_enumerator);
		// A fade still running from Stop_Music or the old loop would stop or fade the new music.
		a_source.DOKill();
		b_source.DOKill();

		a_source.enabled = true;
		b_source.enabled = true;

		loop_enumerator = Loop(clips, fade_lenght, loop);
		StartCoroutine(loop_enumerator);
	}

	IEnumerator Loop(AudioClip[] _clips, float fade_lenght, bool loop = true)
	{
		current_source = a_source;
		// The first clip always starts on a_source and plays only once; each repeat restarts at
		// clips[1], or at clips[0] when it is the only clip.
		current_source.clip = _clips[0];
		current_source.Play();

		// Both sources start silent. Only a_source fades in, over 3 seconds.
		a_source.volume = 0;
		b_source.volume = 0;

		a_source.DOFade(maxVolume, 3).SetEase(Ease.Linear);

		// With loop false the body never runs, so only the first clip plays.
		while(loop)
		{
			for (int i = _clips.Length > 1 ? 1 : 0; i < _clips.Length; ++i)
			{
				//wait
				float time = current_source.clip.length - fade_lenght;
				// The next clip starts fade_lenght seconds before the current one ends. For
				// example, a 60 s clip with a 5 s fade waits 55 s, then both sources play during
				// the 5 s crossfade.
				yield return new WaitForSeconds(time);

				//play next
				if(current_source == a_source)
				{
					current_source = b_source;
					current_source.clip = _clips[i];
					current_source.Play();
					a_source.DOFade(0, fade_lenght).SetEase(Ease.Linear);
					b_source.DOFade(maxVolume, fade_lenght).SetEase(Ease.Linear);
				}
				else
				{
					current_source = a_source;
					current_source.clip = _clips[i];
					current_source.Play();
					a_source.DOFade(maxVolume, fade_lenght).SetEase(Ease.Linear);
					b_source.DOFade(0, fade_lenght).SetEase(Ease.Linear);
				}
			}
		}
	}

	public void Mute(bool b)
	{
		a_source.mute = b;
		b_source.mute = b;

		if(OnMusicMute != null) OnMusicMute(b);

		if(b)
			PlayerPrefs.SetInt("Settings.music", 0);
		else
			PlayerPrefs.SetInt("Settings.music", 1);
	}

	public bool Is_Muted()
	{
		// Reads the saved setting, not the mute flags of the sources.
		if(PlayerPrefs.GetInt("Settings.music") == 1)
			return false;
		else
			return true;
	}

	public void Stop_Music()
	{
		StopCoroutine(loop_enumerator);
		// Each source stops only after its 1 second fade ends.
		a_source.DOFade(0, 1).OnComplete(() => a_source.Stop());
		b_source.DOFade(0, 1).OnComplete(() => b_source.Stop());
	}

	public void Set_Audio_Filter(bool b)
	{
		filter_a.enabled = b;
		filter_b.enabled = b;
	}

	public void Set_Audio_Mixer(AudioMixerGroup mixer)
	{
		a_source.outputAudioMixerGroup = mixer;
		b_source.outputAudioMixerGroup = mixer;
	}

	public bool is_Music_Playing()
	{
		if(a_source.isPlaying || b_source.isPlaying)
			return true;
		else
			return false;
	}
	#endregion
}
