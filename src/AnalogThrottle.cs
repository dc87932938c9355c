/*
 * Drives a throttle from an NGUI scroll bar. Each change shows a second slider and copies the
 * scroll bar value into it and into controlButtons.throttleAmount. Ending the drag sets everything
 * back to zero and hides the slider.
 */
using UnityEngine;

public class AnalogThrottle : MonoBehaviour {

	public UISlider slider;
	public UISlider scrollBar;
	public ControlButtons controlButtons ; 
	bool showTutorial;

	// Use this for initialization
	void Start () {
		scrollBar.onChange.Add(new EventDelegate(UpdateThrottle));
		scrollBar.onDragFinished += ZeroThrottle;
		TurnOffMeter();
		showTutorial = TutorialGUI.Instance.ThrottleTutorialIsNeeded;
	
	}

	public void TurnOffMeter()
	{
		slider.gameObject.SetActive(false);
	}

	public void UpdateThrottle()
	{
		slider.gameObject.SetActive(true);
		slider.value = scrollBar.value;
		controlButtons.throttleAmount = scrollBar.value;
		// The shared tutorial flag is cleared only on the first change, so later changes skip the
		// write.
		if(showTutorial)
		{
			TutorialGUI.Instance.ThrottleTutorialIsNeeded = false;
			showTutorial = false;
		}

	}

	public void ZeroThrottle()
	{
		slider.value = scrollBar.value = 0.0f;
		controlButtons.throttleAmount = 0.0f;
		TurnOffMeter();
	}


}
