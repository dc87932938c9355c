/*
 * Drives a three-row power, traction and brakes adjustment panel, where each row has a down
 * button, an up button, a label and a bar of tick objects. Start wires the buttons to the step
 * handlers and collects each bar's child ticks in order. It then reads the current values from the
 * shared TruckMainMaster. Each handler changes a value through TruckMainMaster by one step, kept
 * within 1 to 30, and then redraws that row's label and ticks from the value read back.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowertrainSelectorGUI : MonoBehaviour {
	/// <summary>
	/// Cached on first lookup by the Instance getter, and overwritten in Start with the running
	/// component.
	/// </summary>
	private static PowertrainSelectorGUI instance;
	public static PowertrainSelectorGUI Instance
	{
		get
		{
			if(instance == null) {
				instance = FindObjectOfType(typeof(PowertrainSelectorGUI)) as PowertrainSelectorGUI;
			}
			return instance;
		}
	}

	public UIButton powerDown;
	public UIButton powerUp;
	public UILabel powerLabel;

	public UIButton tractionDown;
	public UIButton tractionUp;
	public UILabel tractionLabel;

	public UIButton brakesDown;
	public UIButton brakesUp;
	public UILabel brakesLabel;

	public GameObject powerBar;
	public GameObject tractionBar;
	public GameObject brakesBar;

	private TruckMainMaster truckMaster;
	private List<GameObject> powerTicks = new List<GameObject>();
	private List<GameObject> tractionTicks = new List<GameObject>();
	private List<GameObject> brakesTicks = new List<GameObject>();

	void Start () {
		instance = this;
		// Down buttons are optional and are only wired when assigned; up buttons are always
		// expected.
		if(powerDown) {
			powerDown.onClick.Add(new EventDelegate(PowerDown));
		}
		powerUp.onClick.Add(new EventDelegate(PowerUp));
	
		if(tractionDown) {
			tractionDown.onClick.Add(new EventDelegate(TractionDown));
		}
		tractionUp.onClick.Add(new EventDelegate(TractionUp));

		if(brakesDown) {
			brakesDown.onClick.Add(new EventDelegate(BrakesDown));
		}
		brakesUp.onClick.Add(new EventDelegate(BrakesUp));

		truckMaster = TruckMainMaster.Instance;

		// bar ticks
		foreach (Transform pTick in powerBar.transform) {
			powerTicks.Add(pTick.gameObject);
		}
		SetTicks(powerTicks, truckMaster.currentPowertrainOption.power);

		foreach (Transform tTick in tractionBar.transform) {
			tractionTicks.Add(tTick.gameObject);
		}
		SetTicks(tractionTicks, truckMaster.currentPowertrainOption.traction);

		foreach (Transform bTick in brakesBar.transform) {
			brakesTicks.Add(bTick.gameObject);
		}
		SetTicks(brakesTicks, truckMaster.currentPowertrainOption.brakes);

		SetLabels();
	}

	void OnEnable() {
		SetLabels();
	}

	/// <summary>
	/// Shows the first value ticks and hides the rest, e.g. value 12 turns on ticks 0 to 11 and
	/// turns off 12 to 29. The loop always visits 30 entries, so each bar needs at least 30
	/// children.
	/// </summary>
	void SetTicks(List<GameObject> ticks, int value) {
		for (int i = 0; i < 30; i++) {
			if(i < value) {
				ticks[i].SetActive(true);
			}
			else {
				ticks[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Skipped until Start has set truckMaster and a TruckMainSlave exists, so the OnEnable call
	/// does nothing if it runs before Start.
	/// </summary>
	public void SetLabels() {
		if(truckMaster != null && TruckMainSlave.Instance != null) {
			powerLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.power, 30);
			tractionLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.traction, 30);
			brakesLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.brakes, 30);

			SetTicks(powerTicks, truckMaster.currentPowertrainOption.power);
			SetTicks(tractionTicks, truckMaster.currentPowertrainOption.traction);
			SetTicks(brakesTicks, truckMaster.currentPowertrainOption.brakes);
		}
	}

	public void PowerDown() {
		// Only steps down while the value is above 1, so 1 is the lowest value this panel can
		// reach.
		if(truckMaster.currentPowertrainOption.power > 1) {
			truckMaster.Power(-1, false);
			SetLabels();
		}
	}
	public void PowerUp() {
		// Only steps up while the value is below 30, and then refreshes just this row rather than
		// calling SetLabels.
		if(truckMaster.currentPowertrainOption.power < 30) {
			truckMaster.Power(1, false);
			powerLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.power, 30);
			SetTicks(powerTicks, truckMaster.currentPowertrainOption.power);
		}
	}
	public void TractionDown() {
		if(truckMaster.currentPowertrainOption.traction > 1) {
			truckMaster.Traction(-1, false);
			SetLabels();
		}
	}
	public void TractionUp() {
		if(truckMaster.currentPowertrainOption.traction < 30) {
			truckMaster.Traction(1, false);
			tractionLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.traction, 30);
			SetTicks(tractionTicks, truckMaster.currentPowertrainOption.traction);
		}
	}
	public void BrakesDown() {
		if(truckMaster.currentPowertrainOption.brakes > 1) {
			truckMaster.Brakes(-1, false);
			SetLabels();
		}
	}
	public void BrakesUp() {
		if(truckMaster.currentPowertrainOption.brakes < 30) {
			truckMaster.Brakes(1, false);
			brakesLabel.text = string.Format("{0}/{1}", truckMaster.currentPowertrainOption.brakes, 30);
			SetTicks(brakesTicks, truckMaster.currentPowertrainOption.brakes);
		}
	}
}
