/*
 * Plays menu audio through three AudioSources: a random click, a random woosh, and one-off effects
 * such as the purchase sound. Awake registers the instance and adds any missing sources, and the
 * Play methods rely on those sources. ChangeVolume scales the music, click and woosh volumes by a
 * single factor.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSounds : MonoBehaviour
{
	private static MenuSounds instance;
	
	public List<AudioClip> clicks = new List<AudioClip> ();
	private AudioSource clickSources;
	public float clickVolume = 1;

	[Space(10)]
	public float wooshVolume = 1;
	public List<AudioClip> wooshes = new List<AudioClip> ();
	private AudioSource wooshSources;

	[Space(10)]
	public AudioSource effectsSource;
	
	[Space(10)]
	public AudioClip iap;
	public float iapVolume;

	[Space(10)]
	public AudioSource menuMusic;
	public float menuMusicVolume = 1;

	public static MenuSounds Instance {
		get {
			if (instance == null) {
				instance = GameObject.FindObjectOfType (typeof(MenuSounds)) as MenuSounds;
			}

			return instance;
		}
	}

	/// <summary>
	/// Multiplies each base volume by amount; for example, clickVolume 0.8 with amount 0.5 plays
	/// clicks at 0.4. Missing sources are added first, so this works even before Awake. menuMusic
	/// must be assigned.
	/// </summary>
	public void ChangeVolume(float amount)
	{
		if(clickSources == null)
			clickSources = gameObject.AddComponent<AudioSource>();

		if(wooshSources == null)
			wooshSources = gameObject.AddComponent<AudioSource>();

		if(effectsSource == null)
			effectsSource = gameObject.AddComponent<AudioSource>();

		menuMusic.volume = menuMusicVolume * amount;
		clickSources.volume =  clickVolume * amount;
		wooshSources.volume =  wooshVolume * amount;
	}

	void Awake()
	{
		instance = this;

		if(clickSources == null)
			clickSources = gameObject.AddComponent<AudioSource>();
		
		if(wooshSources == null)
			wooshSources = gameObject.AddComponent<AudioSource>();
		
		if(effectsSource == null)
			effectsSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlayIap ()
	{
		PlaySound (iap, iapVolume);
	}

	
	/// <summary>
	/// The final volume is the given value times SoundSettingsGUI's menu volume, read at play time.
	/// Setting clip replaces whatever this source was playing.
	/// </summary>
	private void PlaySound (AudioClip clip, float volume, float pitch = 1)
	{
		effectsSource.clip = clip;
		effectsSource.pitch = pitch;
		effectsSource.volume = volume * SoundSettingsGUI.Instance.menuVolume;
		effectsSource.Play ();
	}

	
	public void PlayClick ()
	{
		// The integer Random.Range excludes its upper bound, so i is a valid index as long as
		// clicks is not empty.
		int i = Random.Range (0, clicks.Count);
		clickSources.clip = clicks [i];
		
		clickSources.Play ();
	}
	
	public void PlayWoosh ()
	{
		int i = Random.Range (0, wooshes.Count);
		wooshSources.clip = wooshes [i];

		
		wooshSources.Play ();
	}
	
}
