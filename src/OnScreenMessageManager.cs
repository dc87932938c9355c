/*
 * Drives the in-race HUD: money and multiplier labels, the start-race button, a 3-2-1 countdown,
 * pause controls and the multiplier dialog. Awake wires each button's click to a method here. Most
 * actions run as coroutines timed with WaitForSeconds, which follows Time.timeScale, so they stall
 * while the IAP screen or pause menu has set it to 0. A race starts through AskIfShouldStartRace,
 * then the StartRace click, then RaceStart, which pins the truck at the first objective gate,
 * holds it through the countdown and then frees it.
 */
using UnityEngine;
using System.Collections;

using Objectives;

public class OnScreenMessageManager : MonoBehaviour
{
	private static OnScreenMessageManager instance;
	
	public UIButton trophyButton;
	
	public UILabel moneyCollectedMessage;
	public UILabel multiplierMessage;
	
	public UIButton startRace;
	public GameObject startRaceGO;
	
	public UIButton mainMenuButton;
	
	public UIButton stopRace;
	public UIButton restartRace;
	public UIButton resumeRace;
	public GameObject pausedRace;
	
	public UILabel countdown;
	
	public UILabel moneyLabel;
	public UIButton moneyButton;
	
	public UILabel multiplierLabel;
	public UIButton multiplierButton;

	public UILabel cameraNumberLabel;
	
	public UIButton multiplierMessageClose;
	public GameObject multiplierMessageDialog;
	
	/// <summary>
	/// Searches the scene only while no instance has registered itself in Awake or OnEnable.
	/// </summary>
	public static OnScreenMessageManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = GameObject.FindObjectOfType<OnScreenMessageManager>();	
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Static, so the value outlives this component. OnEnable copies it into cameraNumberLabel;
	/// setting it does not refresh the label.
	/// </summary>
	static int cameraNumber;
	public static int CameraNumber {get{return cameraNumber;} set{cameraNumber = value;}}
	
	/// <summary>
	/// AchievementManager.Instance must already exist, since its method is bound here. The start
	/// button starts hidden until AskIfShouldStartRace shows it.
	/// </summary>
	void Awake()
	{
		instance = this;
		
		trophyButton.onClick.Add(new EventDelegate(AchievementManager.Instance.ShowAchievements));
		
		startRace.onClick.Add(new EventDelegate(StartRace));
		stopRace.onClick.Add(new EventDelegate(StopRace));
		restartRace.onClick.Add(new EventDelegate(RestartRace));
		resumeRace.onClick.Add(new EventDelegate(ResumeRace));
		multiplierMessageClose.onClick.Add(new EventDelegate(CloseMultiplierMessage));
		startRaceGO = startRace.gameObject;
		startRace.gameObject.SetActive(false);
		
		moneyButton.onClick.Add(new EventDelegate(OpenIAPs));
		multiplierButton.onClick.Add(new EventDelegate(OpenIAPs));
	}
	
	void OnEnable()
	{
		instance = this;
		
		// N00 formats with group separators and no decimals (12345 becomes 12,345 in an English
		// culture); 0.00 always shows two decimals (1.5 becomes 1.50).
		moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
		multiplierLabel.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);

		cameraNumberLabel.text = cameraNumber.ToString();
	}
	
	void Start()
	{		
		multiplierLabel.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
		moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
	}
    public void ShowMultiplierMessage()
    {
        StartCoroutine(ShowMultiplierMessageIE());
    }
    /// <summary>
    /// Waits 5 seconds of scaled time before showing the dialog, so a pause delays it.
    /// </summary>
    IEnumerator ShowMultiplierMessageIE()
    {
        yield return new WaitForSeconds(5);
		NGUITools.SetActive(multiplierMessageDialog, true);
    }
	public void CloseMultiplierMessage()
	{
		NGUITools.SetActive(multiplierMessageDialog, false);
	}
	

	public void ShowStartRaceButton(GameObject item, bool isCountdownToClose = false, int time = 0, bool showCountdown = false)
	{
		StartCoroutine(ShowStartRaceButtonCR(item, isCountdownToClose, time, showCountdown));
	}

	/// <summary>
	/// Shows item and disengages the clutch. With time 3 it waits 1 s and shows 3, then 2, then 1,
	/// waits one more second and hides item, about 4 s in all, then re-engages the clutch. Without
	/// isCountdownToClose, the clutch is re-engaged in the same frame and item stays visible.
	/// </summary>
	IEnumerator ShowStartRaceButtonCR(GameObject item, bool isCountdownToClose = false, int time = 0, bool showCountdown = false)
	{
		item.gameObject.SetActive(true);
		
		TruckMainSlave.Instance.GetComponent<Drivetrain>().DisengageClutch();
		
		if (isCountdownToClose)
		{
			if(showCountdown)
			{
				// Runs alongside the loop, so the sound starts once the countdown tween's duration
				// has passed.
				StartCoroutine(PlayCountdownSound());
			}
			
			for (int i = 0; i < time; ++i)
			{
				yield return new WaitForSeconds(1);
				if(showCountdown)
				{
					ShowCountdown(time-i);
				}
			}
			
			yield return new WaitForSeconds(1);
			
			item.gameObject.SetActive(false);
		}
		
		TruckMainSlave.Instance.GetComponent<Drivetrain>().EngageClutch();
		
		yield return 0;
	}
	
	public void OpenIAPs()
	{
		// Freezes gameplay while purchases are open; CloseIAPs is passed as the callback that sets
		// the time scale back to 1.
		Time.timeScale = 0;
		InAppPurchaseGUI.Instance.OpenIAPs(CloseIAPs);
	}
	
	public void CloseIAPs()
	{
		Time.timeScale = 1;
	}
	
	void ShowCountdown(int number)
	{
		countdown.text = number.ToString();
		countdown.GetComponent<UIPlayTween>().Play(true);
	}
	IEnumerator PlayCountdownSound()
	{
		yield return new WaitForSeconds(countdown.GetComponent<TweenPosition>().duration);
		GameplaySounds.Instance.PlayCountdown();
	}
	
	void ShowCountdown(string message)
	{
		countdown.text = message;
		countdown.GetComponent<UIPlayTween>().Play(true);
	}

	/// <summary>
	/// The delayed form waits 3 s before reading MoneyManager again, so the labels change after the
	/// collected-money animation has played.
	/// </summary>
	public void UpdateMoney (bool shouldDelay = true)
	{
		if(shouldDelay)
		{
			StartCoroutine(DelayUpdateMoney());
		}
		else
		{
			moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
			multiplierLabel.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
		}
	}
    IEnumerator DelayUpdateMoney()
    {
        yield return new WaitForSeconds(3);
		moneyLabel.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
		multiplierLabel.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
    }
	/// <summary>
	/// Only credits MoneyManager; the labels change only when the other UpdateMoney overload runs.
	/// </summary>
	public void UpdateMoney (int moneyEarned)
	{		
		MoneyManager.EarnMoney(moneyEarned);
	}	

	public void GatePassed()
	{
	}

    public void GatePassed(int moneyEarned)
	{
		UpdateAndPlayMoneyCollectedAnimation(moneyEarned);
	}

    public void Collectable(int moneyEarned)
	{
		UpdateAndPlayMoneyCollectedAnimation(moneyEarned);
	}

	void UpdateAndPlayMoneyCollectedAnimation (int moneyEarned)
	{
		multiplierMessage.GetComponent<UIPlayTween>().resetOnPlay = true;
		moneyCollectedMessage.GetComponent<UIPlayTween>().resetOnPlay = true;
		
		UpdateMoney(moneyEarned);
		moneyCollectedMessage.text = string.Format("{0:N00}", Mathf.CeilToInt(moneyEarned));
		// Starts the flying message at the money label's position, taken as the sum of its
		// parent's and grandparent's local positions.
		moneyCollectedMessage.GetComponent<TweenPosition>().from = moneyLabel.transform.parent.localPosition + moneyLabel.transform.parent.parent.localPosition;
		moneyCollectedMessage.GetComponent<UIPlayTween>().Play(true);
		
		multiplierMessage.text = string.Format("{0:0.00}", MoneyManager.MoneyMultiplier);
		multiplierMessage.GetComponent<TweenPosition>().from = multiplierLabel.transform.parent.localPosition + multiplierLabel.transform.parent.parent.localPosition;
		multiplierMessage.GetComponent<UIPlayTween>().Play(true);

		StartCoroutine(UpdateAndCalulateEarnedMoney(moneyEarned));
	}
	
	IEnumerator UpdateAndCalulateEarnedMoney (int moneyEarned)
	{
		yield return new WaitForSeconds(1.5f); 
		// After 1.5 s the shown amount switches from the raw value to the multiplied one, rounded
		// up: 10 with multiplier 1.05 shows 10 and then 11.
		moneyCollectedMessage.text = string.Format("{0:N00}", Mathf.CeilToInt(moneyEarned * MoneyManager.MoneyMultiplier));
	}

	public void RaceStart(bool withCountdown)
	{
		StartCoroutine(RaceStartCR(withCountdown));
	}

	/// <summary>
	/// Needs at least two gates in ObjectiveManager.currentObjectiveGates: the truck is placed 3
	/// units above the first gate and turned toward the second.
	/// </summary>
	IEnumerator RaceStartCR(bool withCountdown)
	{
		Rigidbody rb = TruckMainSlave.Instance.rigidbody;

		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.isKinematic = true;
		// Velocities are cleared and the body made kinematic for the move. X/Z position and Y
		// rotation stay frozen afterwards, so during the countdown the truck can only settle
		// vertically.
		rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;

		rb.transform.position = ObjectiveManager.currentObjectiveGates[0].transform.position + Vector3.up * 3;
		rb.transform.LookAt(ObjectiveManager.currentObjectiveGates[1].transform);
		// Waits one frame with the body still kinematic before handing it back to physics.
		yield return 0;
		
		EBrakebutton.isEbrakeEngaged = true;
		rb.isKinematic = false;

		if (withCountdown)
		{
			// Waits for the whole countdown, about 4 s for 3, before the brake is released.
			yield return StartCoroutine(ShowStartRaceButtonCR(countdown.gameObject, true, 3, true));
		}
		else
		{
			yield return new WaitForSeconds(1);
		}
		
		EBrakebutton.isEbrakeEngaged = false;
		ShowCountdown("GO!");

		// Every freeze is lifted only after GO!, so the truck cannot move before the start.
		rb.constraints = RigidbodyConstraints.None;
	}

	public void AskIfShouldStartRace()
	{
		if(!ObjectiveManager.isGateObjectiveActive)
		{
			ShowStartRaceButton(startRace.gameObject, true, 3, false);
			startRace.GetComponent<UIPlayTween>().Play(true);
			GameplaySounds.Instance.PlayRollIntoObjective(1);
		}
	}
	public void StartRace()
	{
		NGUITools.SetActive(startRace.gameObject, false);
		NGUITools.SetActive(mainMenuButton.gameObject, false);

		GameplaySounds.Instance.PlayGoButton();
		// Only timed and challenge gates start a race: timed gates get the visible countdown,
		// challenge gates a 1 s hold. Other gate types only hide the buttons and play the sound.
		if(ObjectiveManager.gateHit.gateType ==  ObjectiveType.TimedGate)
		{
			ObjectiveManager.StartGateObjective();
			RaceStart(true);
		}
		else if(ObjectiveManager.gateHit.gateType ==  ObjectiveType.ChallengeGate)
		{
			ObjectiveManager.StartGateObjective();
			RaceStart(false);
		}
	}

	public void PausedRace()
	{
		pausedRace.GetComponent<UIOnScreenControlTransitions>().Show();
		
		// Time scale 0 pauses gameplay; ResumeRace, RestartRace and StopRace each set it back to
		// 1.
		Time.timeScale = 0;
	}
	public void RestartRace()
	{
		// Points gateHit back at the first gate so that StartRace reads that gate's type, then
		// ends the running objective before restarting.
		ObjectiveManager.gateHit = ObjectiveManager.currentObjectiveGates[0];
		ObjectiveManager.EndGateObjective(false);
		// StartRaceIE waits one frame, so the new start comes after the old objective has ended.
		StartCoroutine(StartRaceIE());

		pausedRace.GetComponent<UIOnScreenControlTransitions>().Hide();

		Time.timeScale = 1;
	}

    IEnumerator StartRaceIE()
    {
        yield return 0;
        StartRace();
    }

	public void StopRace()
	{
		ObjectiveManager.EndGateObjective(false);

		pausedRace.GetComponent<UIOnScreenControlTransitions>().Hide();

		NGUITools.SetActive(mainMenuButton.gameObject, true);

		EBrakebutton.isEbrakeEngaged = false;
		Time.timeScale = 1;
	}
	public void ResumeRace()
	{
		pausedRace.GetComponent<UIOnScreenControlTransitions>().Hide();
		Time.timeScale = 1;
	}

    void OnApplicationPause()
    {

    }
}
