/*
 * Shows or hides a ramps object from a UI button, with a one-second cooldown. Each toggle moves
 * the ramps to the MenuCameras transform, and the X graphic is shown while the ramps are off.
 * Start hooks the button, waits until MenuCameras exists before placing the ramps, and turns them
 * off one frame in.
 */
using UnityEngine;
using System.Collections;

public class FlexyRamps : MonoBehaviour
{
	private static FlexyRamps instance;
	
	public UIButton button;
	public GameObject xGraphic;
	public GameObject ramps;
	
	private bool rampsAreOn;
	
	private float currentTime;
	private float cooldownTime = 1.0f;
	
	public static FlexyRamps Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<FlexyRamps>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start ()
	{
		button.onClick.Add(new EventDelegate(ToggleRamps));
		StartCoroutine(Reposition());
		
		StartCoroutine(RampsOffAtStart());
	}
	
	private IEnumerator RampsOffAtStart()
	{
		yield return 0;
		
		RampsOff();
	}
	
	private IEnumerator Reposition()
	{
		while(MenuCameras.Instance == null)
		{
			yield return 0;
		}
		
		RepositionRamps();
	}
	
	private void ToggleRamps()
	{
		if(currentTime <= 0f)
		{
			RepositionRamps();
			
			if(rampsAreOn)
			{
				RampsOff();
				
				SuspensionSelectionGUI.Instance.Drop();
			}
			else
			{
				RampsOn();
				
				SuspensionSelectionGUI.Instance.Drop();
			}
			
			// The flag and the cooldown are set after RampsOff runs, so its reset of currentTime
			// to 0 does not cancel the cooldown.
			rampsAreOn = !rampsAreOn;
			currentTime = cooldownTime;
		}
	}

	void Update ()
	{
		if(currentTime > 0)
		{
			currentTime -= Time.deltaTime;
		}
	}
	
	public void RampsOff()
	{
		currentTime = 0;
		NGUITools.SetActive(xGraphic, true);
		ramps.SetActive(false);
	}
	
	public void RampsOn()
	{
		NGUITools.SetActive(xGraphic, false);
		ramps.SetActive(true);
		
		Debug.LogException(new System.Exception("RampOn"), this);
	}
	
	/// <summary>
	/// Reapplies the visuals for the stored flag without flipping it.
	/// </summary>
	public void CheckIfRampsButtonOn()
	{
		if(rampsAreOn)
		{
			RampsOn();
		}
		else
		{
			RampsOff();
		}
	}
	
	public void RepositionRamps()
	{
		ramps.transform.position = MenuCameras.Instance.transform.position;
		ramps.transform.rotation = MenuCameras.Instance.transform.rotation;
	}
}
