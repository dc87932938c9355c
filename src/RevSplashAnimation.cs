/*
 * Plays an intro splash that pulses a logo to the game's audio output, then hands off to a loading
 * screen and loads scene index 2.
 */
using UnityEngine;
using System.Collections;

public class RevSplashAnimation : MonoBehaviour {

	public int detail = 500;
	public float rotationAmplitude = 0.1f;
	public float scaleAmplitude = 0.1f;
	
	private float startRotation;
	private float startScale;
	
	public Transform offroad;
	public Transform rev;

	private UIPanel panel;
	public UIPanel loadingWorld;
	private bool audioWasPlayed;
	void Start () 
	{
		offroad.GetComponent<TweenAlpha>().PlayForward();
		rev.GetComponent<TweenAlpha>().PlayForward();
		startRotation = offroad.rotation.eulerAngles.z;
		startScale = offroad.localScale.x;
		panel = GetComponent<UIPanel>();
		StartCoroutine(StartSound());
	}
	
	/// <summary>
	/// Starts the sound after 2.5 seconds. The flag it sets lets Update detect the end of playback
	/// rather than the time before playback starts.
	/// </summary>
	IEnumerator StartSound()
	{
		yield return new WaitForSeconds(2.5f);
		audio.Play();
		audioWasPlayed = true;
	}
	
	void Update () 
	{
		float[] spectrum = new float[detail];
		
		// Takes detail samples of channel 0 from the listener output. Their absolute values are
		// summed into sigma, so louder audio gives a larger sum.
		AudioListener.GetOutputData(spectrum, 0);
		
		float sigma = 0.0f;
		
		for (int i = 0; i < spectrum.Length; i++)
		{
			sigma += System.Math.Abs(spectrum[i]);
		}
		
		// Rotation and scale are offset from their starting values by sigma times each amplitude.
		// For example, sigma 3 with amplitude 0.1 adds 0.3 degrees and 0.3 to the scale.
		offroad.rotation = Quaternion.Euler(0, 0, (startRotation + (sigma * rotationAmplitude)));
		offroad.localScale = new Vector3(startScale + (sigma * scaleAmplitude), startScale + (sigma * scaleAmplitude), 1);
		
		if (!audio.isPlaying && audioWasPlayed)
		{
			// Clearing the flag makes this end-of-sound branch run only once.
			audioWasPlayed = false;
			offroad.GetComponent<TweenAlpha>().duration = 0.5f;
			rev.GetComponent<TweenAlpha>().duration = 0.5f;
			offroad.GetComponent<TweenAlpha>().ResetToBeginning();
			rev.GetComponent<TweenAlpha>().ResetToBeginning();
			StartCoroutine(FadeInBuildingWorld());
			return;
		}
	}
	
	IEnumerator FadeInBuildingWorld()
	{
		yield return new WaitForSeconds(2f);
		loadingWorld.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(0.5f);
		LoadLevel();
	}
	
	IEnumerator LoadLevelIE()
	{
		// Waits one frame after the loading panel is shown before the listener is muted and the
		// scene is loaded.
		yield return 0;
		AudioListener.volume = 0;
	
		Application.LoadLevel(2);
	}
	
	public void LoadLevel()
	{
		offroad.gameObject.SetActive(false);
		rev.gameObject.SetActive(false);
		loadingWorld.alpha = 1;
		StartCoroutine(LoadLevelIE());
	}
}
