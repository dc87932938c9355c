/*
 * Plays one-shot interface and gameplay cues through a single AudioSource that Awake creates,
 * reached through a static Instance. Each clip has its own volume, which is scaled by
 * SoundSettingsGUI's environmentVolume at play time. The gate, objective, secret and collectable
 * cues also accept a pitch.
 */
using UnityEngine;
using System.Collections;

public class GameplaySounds : MonoBehaviour
{
	private static GameplaySounds instance;
	
	public AudioClip intermediateGate;
	public float intermediateGateVolume;
	
	[Space(5)]
	
	public AudioClip finishGate;
	public float finishGateVolume;
	
	[Space(5)]
	
	public AudioClip rollIntoObjective;
	public float rollIntoObjectiveVolume;
	
	[Space(5)]
	
	public AudioClip secret;
	public float secretVolume;
	
	[Space(5)]
	
	public AudioClip collectable;
	public float collectableVolume;
	
	[Space(5)]
	
	public AudioClip countdown321;
	public float countdown321Volume;
	
	[Space(5)]
	
	public AudioClip countdownGo;
	public float countdownGoVolume;
	
	[Space(5)]
	
	public AudioClip map;
	public float mapVolume;
	
	[Space(5)]
	
	public AudioClip reset;
	public float resetVolume;
	
	[Space(5)]
	
    public AudioClip winch;
    public float winchVolume;
	
	[Space(5)]
    
    public AudioClip drivetrain;
    public float drivetrainVolume;
	
	[Space(5)]
	
	public AudioClip iap;
	public float iapVolume;
	
	[Space(5)]
	
	public AudioClip cameraButton;
	public float cameraButtonVolume;
	
	[Space(5)]
	
	public AudioClip goButton;
	public float goButtonVolume;
	
	public AudioSource source;
	
	/// <summary>
	/// Awake sets instance; calls made before that look the component up in the scene instead.
	/// </summary>
	public static GameplaySounds Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GameplaySounds>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
		// This is the only source, so looping is turned off to let every cue end on its own.
		source = gameObject.AddComponent<AudioSource>();
		source.loop = false;
	}
	
	/// <summary>
	/// Assigning the clip and calling Play on the shared source stops whatever was playing, so a
	/// new cue cuts off the previous one rather than overlapping it.
	/// </summary>
	void PlaySound(AudioClip clip, float volume, float pitch = 1.0f)
	{
		source.clip = clip;
		source.pitch = pitch;
		source.volume = volume * SoundSettingsGUI.Instance.environmentVolume;
		source.Play();
	}
	
	public void PlayIap()
	{
		PlaySound(iap, iapVolume, 1);
	}
	
	public void PlayCamera()
	{
		PlaySound(cameraButton, cameraButtonVolume, 1);
	}
	
	public void PlayGoButton()
	{
		PlaySound(goButton, goButtonVolume, 1);
	}
	
	public void PlayDrivetrain()
    {
        PlaySound(drivetrain, drivetrainVolume, 1);
    }
    
    public void PlayReset()
    {
    	PlaySound(reset, resetVolume, 1);
    }
    
    public void PlayMap()
    {
    	PlaySound(map, mapVolume, 1);
    }
    
	public void PlayWinch()
	{
		PlaySound(winch, winchVolume, 1);
	}
	
	public void PlayCountdown()
	{
		StartCoroutine(PlayCountdownIE());
	}
	
	/// <summary>
	/// Plays three countdown beeps one second apart, then the go cue at the third second.
	/// WaitForSeconds runs on scaled time, so a time scale of zero holds the sequence.
	/// </summary>
	private IEnumerator PlayCountdownIE()
	{
		PlaySound(countdown321, countdown321Volume, 1);
		
		yield return new WaitForSeconds(1f);
		
		PlaySound(countdown321, countdown321Volume, 1);
		
		yield return new WaitForSeconds(1f);
		
		PlaySound(countdown321, countdown321Volume, 1);
		
		yield return new WaitForSeconds(1f);
		
		PlayCountdownGo();
	}
	
	public void PlayCountdownGo()
	{
		PlaySound(countdownGo, countdownGoVolume, 1);
	}
	
	/// <summary>
	/// Pitch changes playback speed and tone; 1 is normal.
	/// </summary>
	public void PlayIntermediateGate(float pitch = 1)
	{
		PlaySound(intermediateGate, intermediateGateVolume, pitch);
	}
	
	public void PlayFinishGate(float pitch = 1)
	{
		PlaySound(finishGate, finishGateVolume, pitch);
	}
	
	public void PlayRollIntoObjective(float pitch = 1)
	{
		PlaySound(rollIntoObjective, rollIntoObjectiveVolume, pitch);
	}
	
	public void PlaySecret(float pitch = 1)
	{
		PlaySound(secret, secretVolume, pitch);
	}
	
	public void PlayCollectable(float pitch = 1)
	{
		PlaySound(collectable, collectableVolume, pitch);
	}
}
