/*
 * Applies a truck configuration to the active truck held by TruckMainSlave.Instance and records
 * interactive changes as purchases through PurchaseManager. The configuration covers engine power,
 * grip, brakes, suspension type, lift, width and stiffness, tire and rim sizes, and wheel and tire
 * material variants. SetupTruckConnections is the entry point: it initialises the slave, loads
 * part and price JSON by the truck's name, then has SaveManager replay stored state. Most setters
 * take an isFromSave flag: saved values are written straight into index fields, while UI steps add
 * an increment, clamp or wrap it, and add a cart entry. Wheel, lift and suspension methods share
 * the private index fields, so tire width and lift changes re-run SuspensionWidth to rebuild wheel
 * offsets, and physics joints are switched off and re-enabled a frame later through WaitAFrame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CompleteCar;
using EnumSpace;
using Managers;
using UpgradeClasses;
using LitJson;


/// <summary>
/// Scene-level MonoBehaviour reached through the static Instance property; every tuning method
/// reads and writes the truck through TruckMainSlave.Instance rather than through its own fields.
/// </summary>
public class TruckMainMaster : MonoBehaviour
{
	#region Singelton
	/// <summary>
	/// Scale applied to every width, height, lift and rim value taken from the option lists before
	/// it becomes a scene distance, e.g. a width entry of 12 becomes 12 * 0.0253 = 0.3036.
	/// </summary>
	private const float InchesToUnits = 0.0253f;

	private static TruckMainMaster instance;
	public static TruckMainMaster Instance
	{
		get
		{
			// Looked up lazily on first access and cached; if the scene holds no TruckMainMaster,
			// FindObjectOfType returns null, nothing is cached, and the search runs again on the
			// next access.
			if (instance == null) instance = GameObject.FindObjectOfType<TruckMainMaster>();
			return instance;
		}
	}
	#endregion
	public List<string> truckList;
	public List<int> truckPriceList;

	public GameObject truckRoot;


	/// <summary>
	/// Truck main ////////////////////
	/// </summary>
	public Dictionary<string, Category> categories = new Dictionary<string, Category>();

	/// <summary>
	/// Procedural materials grabbed from the slave's body, parts and first-wheel renderers in
	/// SetupTruckConnections; the as-cast leaves a field null when the renderer's material is not
	/// procedural. wheelMat also supplies the enum counts that bound WheelSelect and TireSelect.
	/// </summary>
	public ProceduralMaterial bodyMat, partsMat, wheelMat;

	public GameObject upgradePartsRoot;

	/// <summary>
	/// Filled from the truck's prices JSON by LoadPrices, which runs during SetupTruckConnections.
	/// </summary>
	public UpgradePricesJson upgradePrices;
	public string upgradePartValuesFileName;

	/// <summary>
	/// Divisors turning option values into bone scales: a tire width of 14 scales the wheel and
	/// tire bones' x to 14 / 7 = 2, a tire height of 22 gives a y/z scale of 1, and a rim of 12
	/// gives 1.
	/// </summary>
	public float tireWdithMultiplier = 7f, tireHeightMultiplier = 22f, rimHeightMultiplier = 12f;

	public DashBoard dashboard;
	/// <summary>
	/// Inspector-serialised group of the speedometer and tachometer needle transforms and their
	/// digital labels.
	/// </summary>
	[Serializable]
	public class DashboardUiElements
	{
		public Transform speedoNeedle;
		public UILabel speedoDigital;
		public Transform tachoNeedle;
		public UILabel tachoDigital;
	}

	/// <summary>
	/// Taken from the slave GameObject's name; it is the Resources folder prefix used by LoadParts
	/// and LoadPrices and the key passed to SaveManager.LoadTruckStatistics.
	/// </summary>
	public string currentTruckName;
	/// <summary>
	/// Found in the scene during setup, handed to the truck's car dynamics, and given its mark
	/// width from the first wheel in TireWidth.
	/// </summary>
	public Skidmarks skidmarks;
	/// <summary>
	/// ////////////////////Truck main
	/// </summary>
	public CurrentPowertrainOption currentPowertrainOption;

	public List<ControlButtons> onScreenButtons;
	public DashboardUiElements dashboardUiElements;
	public FillPartsScrollView partsMainUI;
	public UIPanel onScreenMessagesUILabel;
	/// <summary>
	/// Set to the slave singleton when a truck is connected.
	/// </summary>
	public TruckMainSlave selectedTruck;
	public PurchaseManager.UpgradeUnlocks upgradeUnlocks;
	public Renderer plane;
	public string deviceName;

	/// <summary>
	/// Caches the slave singleton and the scene's Skidmarks, then runs the full connection
	/// sequence; Skidmarks must be found first because the private overload hands it to the truck's
	/// car dynamics.
	/// </summary>
	public void SetupTruckConnections(GameObject newTruck)
	{
		selectedTruck = TruckMainSlave.Instance;
		skidmarks = FindObjectOfType<Skidmarks>();
		SetupTruckConnections();
	}

	/// <summary>
	/// Full wiring of a newly active truck; the steps run in a fixed order because later ones read
	/// state produced by earlier ones.
	/// </summary>
	void SetupTruckConnections()
	{
		// Init runs before anything below reads the slave's name, wheels, materials or
		// suspensions.
		TruckMainSlave.Instance.Init();

		// The name must be set before LoadParts and LoadPrices, which both build Resources paths
		// from it.
		currentTruckName = TruckMainSlave.Instance.name;
		LoadParts();
		LoadPrices();

		// Materials are read through sharedMaterial, so edits made through these fields apply to
		// every renderer sharing the asset; the wheel material comes from the first wheel's child
		// renderer.
		bodyMat = TruckMainSlave.Instance.bodyMatObject.renderer.sharedMaterial as ProceduralMaterial;
		partsMat = TruckMainSlave.Instance.partsMatObject.renderer.sharedMaterial as ProceduralMaterial;
		wheelMat = TruckMainSlave.Instance.wheels[0].GetComponentInChildren<Renderer>().sharedMaterial as ProceduralMaterial;

		// The skidmarks found in the public overload are handed to the truck physics here.
		TruckMainSlave.Instance.carDynamics.skidmarks = skidmarks;
		dashboard.SetDrivetrain();
		CameraManager.SetTarget(TruckMainSlave.Instance.transform);

		// Saved state is replayed only after the truck, its materials and the parts and prices are
		// in place, since the Set* methods of this class reach into the slave's wheels and
		// suspensions.
		SaveManager.LoadWheels();
		SaveManager.LoadSuspensions();

		SaveManager.LoadPowertrain();
		SaveManager.LoadColors();
		SaveManager.LoadParts();
		// Settings are returned by SaveManager and stored on the level manager, unlike the other
		// loads, which return nothing here.
		LevelManager.Instance.settings = SaveManager.LoadSettings();
		SaveManager.LoadControlSettings();
		SaveManager.LoadTruckStatistics(currentTruckName);
		SaveManager.LoadOverallStatistics();


		// Menu cameras, purchase state and the selection GUIs are initialised after the saved
		// options, then the ramps are repositioned.
		MenuCameras.Instance.Load();
		PurchaseManager.Init();


		SteeringSelectionGUI.Instance.Init();
		ReverseSelectionGUI.Instance.Init();
		PartsCategoryGUI.Instance.Init();
		FlexyRamps.Instance.RepositionRamps();

		// Suspension tuning is loaded one frame later through SetSliders rather than inline with
		// the other saves.
		StartCoroutine(SetSliders());

		dashboard.SetOdometer();
	}

	/// <summary>
	/// Coroutine whose yield return 0 delays SaveManager.LoadSuspensionsTuning until the next
	/// frame, after the rest of setup has finished.
	/// </summary>
	IEnumerator SetSliders()
	{
		yield return 0;
		SaveManager.LoadSuspensionsTuning();

	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Statistics are only gathered while a truck exists; playing time accrues every frame,
		// including in the main menu.
		if (TruckMainSlave.Instance != null)
		{
			if (!MainMenuButtons.Instance.isInMainMenu)
			{
				// Distance for this frame is speed times frame time, e.g. 10 units/s * 0.02 s =
				// 0.2 units; it is skipped while the main menu is open.
				StatisticsManager.AddToTruckDistanceTraveled(TruckMainSlave.Instance.rigidbody.velocity.magnitude * Time.deltaTime);

			}
			StatisticsManager.AddToTruckTimePlayed(Time.deltaTime);
		}

	}

	#region PowertrainOption setups
	/// <summary>
	/// Stores the saved levels and replays each through its setter with isFromSave true, so the
	/// physics values are rebuilt without adding cart entries.
	/// </summary>
	public void SetPowertrainOption(CurrentPowertrainOption options)
	{
		currentPowertrainOption = options;
		Power(currentPowertrainOption.power, true);
		Traction(currentPowertrainOption.traction, true);
		Brakes(currentPowertrainOption.brakes, true);
	}

	public CurrentPowertrainOption GetPowertrainOption()
	{
		return currentPowertrainOption;
	}

	/// <summary>
	/// Comma-separated form "power,traction,brakes", e.g. "5,3,1", built from the stored levels.
	/// </summary>
	public string GetPowertrainOption(bool shouldReturnString)
	{
		string options = currentPowertrainOption.power + ","
			+ currentPowertrainOption.traction + ","
			+ currentPowertrainOption.brakes;

		return options;
	}

	/// <summary>
	/// Sets engine output from a level on a 30-step scale between the truck's powerStart and
	/// powerEnd. From a save, increment is the absolute level; otherwise it is added to the current
	/// level and the change goes to the shopping cart.
	/// </summary>
	public void Power(int increment, bool isFromSave = false)
	{
		int sum = 0;
		// Size of one of 30 steps; with powerStart 100 and powerEnd 400 it is 300 / 30 = 10, so
		// level 5 gives 5 * 10 + 100 = 150 and level 30 gives 400.
		float sizeSplit = (TruckMainSlave.Instance.powertrainOptions.powerEnd - TruckMainSlave.Instance.powertrainOptions.powerStart) / 30f;

		if (isFromSave)
		{
			// A saved level of 1 maps to powerStart exactly instead of 1 * sizeSplit + powerStart.
			if (increment == 1)
			{
				currentPowertrainOption.power = 1;
				// maxPower and maxTorque always receive the same value.
				TruckMainSlave.Instance.drivetrain.maxPower = TruckMainSlave.Instance.drivetrain.maxTorque = TruckMainSlave.Instance.powertrainOptions.powerStart;
			}
			else
			{
				currentPowertrainOption.power = increment;
				TruckMainSlave.Instance.drivetrain.maxPower = TruckMainSlave.Instance.drivetrain.maxTorque = currentPowertrainOption.power * sizeSplit + TruckMainSlave.Instance.powertrainOptions.powerStart;
			}

		}
		else
		{
			// The level is not bounded here; the caller must keep it between 1 and the length of
			// the powertrain cost list, because it indexes that list at level - 1 below.
			currentPowertrainOption.power += increment;
			TruckMainSlave.Instance.drivetrain.maxPower = TruckMainSlave.Instance.drivetrain.maxTorque = currentPowertrainOption.power * sizeSplit + TruckMainSlave.Instance.powertrainOptions.powerStart;

			// A step down removes the cart entry keyed by the new level; a step up adds the cost
			// at index level - 1, e.g. reaching level 4 charges costs[3].
			if (increment < 0)
			{
				PurchaseManager.shoppingCart.RemoveItemFromCart(CartPurchaseType.Power, currentPowertrainOption.power);
			}
			else
			{
				sum = MoneyManager.GetPowertrainUpgradeCosts()[currentPowertrainOption.power - 1];
				PurchaseManager.SelectUpgrade(CartPurchaseType.Power, currentPowertrainOption.power - 1, sum);
			}

		}
	}

	/// <summary>
	/// Sets tire grip from a level on the same 30-step scale between tractionStart and tractionEnd;
	/// front wheels receive the full factor and rear wheels a reduced one. Save and cart handling
	/// match Power.
	/// </summary>
	public void Traction(int increment, bool isFromSave = false)
	{
		int sum = 0;
		float sizeSplit = (TruckMainSlave.Instance.powertrainOptions.tractionEnd - TruckMainSlave.Instance.powertrainOptions.tractionStart) / 30f;

		if (isFromSave)
		{
			if (increment == 1)
			{
				currentPowertrainOption.traction = 1;
				// Wheel slots may hold null and are skipped.
				foreach (Wheel wheel in TruckMainSlave.Instance.axles.frontAxle.wheels)
				{
					if (wheel != null)
					{
						wheel.forwardGripFactor = TruckMainSlave.Instance.powertrainOptions.tractionStart;
						wheel.sidewaysGripFactor = TruckMainSlave.Instance.powertrainOptions.tractionStart;
						// Recomputed after every grip change, with the same argument of 20 in each
						// branch.
						wheel.CalculateIdealSlipRatioIdealSlipAngle(20);
					}
				}
				foreach (Wheel wheel in TruckMainSlave.Instance.axles.rearAxle.wheels)
				{
					if (wheel != null)
					{
						// Rear grip is a fixed fraction of the front value, e.g. 1.2 gives rear
						// forward grip 1.2 * 0.9166 = 1.09992 and rear sideways grip 1.2 * 0.875 =
						// 1.05.
						wheel.forwardGripFactor = TruckMainSlave.Instance.powertrainOptions.tractionStart * 0.9166f;
						wheel.sidewaysGripFactor = TruckMainSlave.Instance.powertrainOptions.tractionStart * 0.875f;
						wheel.CalculateIdealSlipRatioIdealSlipAngle(20);
					}
				}
			}
			else
			{
				currentPowertrainOption.traction = increment;
				// Grip for the saved level, e.g. tractionStart 1, tractionEnd 1.6 and level 10
				// give 10 * 0.02 + 1 = 1.2.
				float split = currentPowertrainOption.traction * sizeSplit + TruckMainSlave.Instance.powertrainOptions.tractionStart;
				foreach (Wheel wheel in TruckMainSlave.Instance.axles.frontAxle.wheels)
				{
					if (wheel != null)
					{
						wheel.forwardGripFactor = split;
						wheel.sidewaysGripFactor = split;
						wheel.CalculateIdealSlipRatioIdealSlipAngle(20);
					}
				}
				foreach (Wheel wheel in TruckMainSlave.Instance.axles.rearAxle.wheels)
				{
					if (wheel != null)
					{
						wheel.forwardGripFactor = split * 0.9166f;
						wheel.sidewaysGripFactor = split * 0.875f;
						wheel.CalculateIdealSlipRatioIdealSlipAngle(20);
					}
				}
			}

		}
		else
		{
			// Unbounded like Power; the level indexes the shared powertrain cost list at traction
			// - 1.
			currentPowertrainOption.traction += increment;

			float split = currentPowertrainOption.traction * sizeSplit + TruckMainSlave.Instance.powertrainOptions.tractionStart;
			foreach (Wheel wheel in TruckMainSlave.Instance.axles.frontAxle.wheels)
			{
				if (wheel != null)
				{
					wheel.forwardGripFactor = split;
					wheel.sidewaysGripFactor = split;
					wheel.CalculateIdealSlipRatioIdealSlipAngle(20);
				}
			}
			foreach (Wheel wheel in TruckMainSlave.Instance.axles.rearAxle.wheels)
			{
				if (wheel != null)
				{
					wheel.forwardGripFactor = split * 0.9166f;
					wheel.sidewaysGripFactor = split * 0.875f;
					wheel.CalculateIdealSlipRatioIdealSlipAngle(20);
				}
			}

			// Traction uses the same cost list as Power, keyed by its own cart type.
			if (increment < 0)
			{
				PurchaseManager.shoppingCart.RemoveItemFromCart(CartPurchaseType.Traction, currentPowertrainOption.traction);
			}
			else
			{
				sum = MoneyManager.GetPowertrainUpgradeCosts()[currentPowertrainOption.traction - 1];
				PurchaseManager.SelectUpgrade(CartPurchaseType.Traction, currentPowertrainOption.traction - 1, sum);
			}
		}
	}

	/// <summary>
	/// Sets front and rear brake friction torque from a level on a 30-step scale between
	/// brakesStart and brakesEnd; save and cart handling match Power, with brakes costing half.
	/// </summary>
	public void Brakes(int increment, bool isFromSave = false)
	{
		float sizeSplit = (TruckMainSlave.Instance.powertrainOptions.brakesEnd - TruckMainSlave.Instance.powertrainOptions.brakesStart) / 30f;

		int sum = 0;

		if (isFromSave)
		{
			if (increment == 1)
			{
				currentPowertrainOption.brakes = 1;
				// Both axles always get the same torque.
				TruckMainSlave.Instance.axles.frontAxle.brakeFrictionTorque = TruckMainSlave.Instance.axles.rearAxle.brakeFrictionTorque = TruckMainSlave.Instance.powertrainOptions.brakesStart;
			}
			else
			{
				currentPowertrainOption.brakes = increment;
				TruckMainSlave.Instance.axles.frontAxle.brakeFrictionTorque = TruckMainSlave.Instance.axles.rearAxle.brakeFrictionTorque = currentPowertrainOption.brakes * sizeSplit + TruckMainSlave.Instance.powertrainOptions.brakesStart;
			}

		}
		else
		{
			currentPowertrainOption.brakes += increment;
			TruckMainSlave.Instance.axles.frontAxle.brakeFrictionTorque = TruckMainSlave.Instance.axles.rearAxle.brakeFrictionTorque = currentPowertrainOption.brakes * sizeSplit + TruckMainSlave.Instance.powertrainOptions.brakesStart;

			if (increment < 0)
			{
				PurchaseManager.shoppingCart.RemoveItemFromCart(CartPurchaseType.Brakes, currentPowertrainOption.brakes);
			}
			else
			{
				// Brakes cost half the shared powertrain price, rounded up, e.g. a cost of 301
				// becomes CeilToInt(150.5) = 151.
				sum = Mathf.CeilToInt(MoneyManager.GetPowertrainUpgradeCosts()[currentPowertrainOption.brakes - 1] * 0.5f);
				PurchaseManager.SelectUpgrade(CartPurchaseType.Brakes, currentPowertrainOption.brakes - 1, sum);
			}
			// Only the interactive path calls SetBrakes on the car dynamics; the save path sets
			// axle torque alone.
			TruckMainSlave.Instance.carDynamics.SetBrakes();

		}

	}
	#endregion


	#region Suspension setups
	/// <summary>
	/// Type indices pick an entry in the slave's frontSuspensions and rearSuspensions lists; lift
	/// and width indices point into the selected type's lifts and widths lists, so they are only
	/// valid for the current type.
	/// </summary>
	int frontSuspTypeIndex, rearSuspTypeIndex, frontSuspLiftIndex, rearSuspLiftIndex, frontSuspWidthIndex, rearSuspWidthIndex;
	/// <summary>
	/// Stiffness fractions where 0 maps to the type's minimum and 1 to its maximum; choosing a new
	/// suspension type resets them to 0.5.
	/// </summary>
	float frontSuspSpringAmount, rearSuspSpringAmount, frontSuspDampAmount, rearSuspDampAmount;

	/// <summary>
	/// Restores lift and width indices at once, but defers type selection by one frame; the
	/// deferred SuspensionSelect calls run in from-save mode and apply the stored lift and width to
	/// the chosen types.
	/// </summary>
	public void SetSuspensionOption(CurrentSuspensionOption options)
	{
		frontSuspLiftIndex = options.frontLiftIndex;
		rearSuspLiftIndex = options.rearLiftIndex;
		frontSuspWidthIndex = options.frontWidthIndex;
		rearSuspWidthIndex = options.rearWidthIndex;
		// Types read 0 until the deferred selection runs, so anything using the type indices in
		// the meantime reads the first entry of each list.
		frontSuspTypeIndex = 0;
		rearSuspTypeIndex = 0;


		StartCoroutine(WaitAFrame(delegate
		{
			SuspensionSelect(options.frontSuspTypeIndex, FrontOrRear.Front, true);
			SuspensionSelect(options.rearSuspTypeIndex, FrontOrRear.Rear, true);
		}));
	}

	/// <summary>
	/// Snapshot of the six suspension indices for saving; stiffness is returned separately by
	/// GetSuspensionTuning.
	/// </summary>
	public CurrentSuspensionOption GetSuspensionOption()
	{
		CurrentSuspensionOption options = new CurrentSuspensionOption();
		options.frontSuspTypeIndex = frontSuspTypeIndex;
		options.rearSuspTypeIndex = rearSuspTypeIndex;
		options.frontLiftIndex = frontSuspLiftIndex;
		options.rearLiftIndex = rearSuspLiftIndex;
		options.frontWidthIndex = frontSuspWidthIndex;
		options.rearWidthIndex = rearSuspWidthIndex;
		return options;
	}

	/// <summary>
	/// Comma-separated indices in the order front type, rear type, front lift, rear lift, front
	/// width, rear width, e.g. "1,0,2,2,0,1".
	/// </summary>
	public string GetSuspensionOption(bool shouldReturnString)
	{
		string options = frontSuspTypeIndex + ","
			+ rearSuspTypeIndex + ","
			+ frontSuspLiftIndex + ","
			+ rearSuspLiftIndex + ","
			+ frontSuspWidthIndex + ","
			+ rearSuspWidthIndex;
		return options;
	}

	/// <summary>
	/// Stores the four fractions, applies them to the joints of the currently selected types, then
	/// moves the GUI sliders to match; the isFromSave argument has no effect on the spring and damp
	/// setters.
	/// </summary>
	public void SetSuspensionTuning(CurrentSuspensionTuning tuning)
	{
		frontSuspSpringAmount = tuning.frontSuspSpringAmount;
		rearSuspSpringAmount = tuning.rearSuspSpringAmount;
		frontSuspDampAmount = tuning.frontSuspDampAmount;
		rearSuspDampAmount = tuning.rearSuspDampAmount;
		SuspensionSpring(frontSuspSpringAmount, FrontOrRear.Front, false);
		SuspensionSpring(rearSuspSpringAmount, FrontOrRear.Rear, false);
		SuspensionDamp(frontSuspDampAmount, FrontOrRear.Front, false);
		SuspensionDamp(rearSuspDampAmount, FrontOrRear.Rear, false);

		SuspensionSelectionGUI.Instance.SetSliders(tuning);
	}

	public CurrentSuspensionTuning GetSuspensionTuning()
	{
		CurrentSuspensionTuning options = new CurrentSuspensionTuning();
		options.frontSuspSpringAmount = frontSuspSpringAmount;
		options.rearSuspSpringAmount = rearSuspSpringAmount;
		options.frontSuspDampAmount = frontSuspDampAmount;
		options.rearSuspDampAmount = rearSuspDampAmount;

		return options;
	}

	/// <summary>
	/// Invariant culture keeps '.' as the decimal point, so a value such as 0.5 never prints as
	/// "0,5" and adds an extra comma-separated field.
	/// </summary>
	public string GetSuspensionTuning(bool shouldReturnString)
	{
		string options = frontSuspSpringAmount.ToString(CultureInfo.InvariantCulture) + ","
			+ rearSuspSpringAmount.ToString(CultureInfo.InvariantCulture) + ","
			+ frontSuspDampAmount.ToString(CultureInfo.InvariantCulture) + ","
			+ rearSuspDampAmount.ToString(CultureInfo.InvariantCulture);

		return options;
	}

	/// <summary>
	/// True when the requested side's width index is 0; the other side's index is ignored.
	/// </summary>
	public bool SuspensionWidthAtBeginning(FrontOrRear side)
	{
		bool isAtBeginning = false;

		if (frontSuspWidthIndex == 0 && side == FrontOrRear.Front)
		{
			isAtBeginning = true;
		}
		else if (rearSuspWidthIndex == 0 && side == FrontOrRear.Rear)
		{
			isAtBeginning = true;
		}

		return isAtBeginning;
	}

	/// <summary>
	/// True when the requested side's width index is the last entry of that side's currently
	/// selected suspension type.
	/// </summary>
	public bool SuspensionWidthAtEnd(FrontOrRear side)
	{
		bool isAtEnd = false;

		if (frontSuspWidthIndex == TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths.Count - 1 && side == FrontOrRear.Front)
		{
			isAtEnd = true;
		}
		else if (rearSuspWidthIndex == TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.widths.Count - 1 && side == FrontOrRear.Rear)
		{
			isAtEnd = true;
		}
		return isAtEnd;
	}

	/// <summary>
	/// Moves the wheels or joints of one side outward by the selected suspension width plus half
	/// the tire width, rescales the visible axle, and schedules joint re-activation for the next
	/// frame. A startYPos, passed by SuspensionLift, restores the joint or suspension height
	/// captured before a lift change.
	/// </summary>
	public void SuspensionWidth(int increment, FrontOrRear side, bool isFromSave = false, float? startYPos = null)
	{
		if (side == FrontOrRear.Front)
		{
			// Clamped into the width list of the current type, e.g. index 3 with 3 entries becomes
			// 2.
			frontSuspWidthIndex += increment;
			if (frontSuspWidthIndex <= 0)
			{
				frontSuspWidthIndex = 0;
			}
			else if (frontSuspWidthIndex >= TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths.Count - 1)
			{
				frontSuspWidthIndex = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths.Count - 1;
			}

			float suspensionLength = 0;
			Transform leftTransform = null, rightTransform = null;
			foreach (var wheel in TruckMainSlave.Instance.wheels)
			{
				if (wheel.corner == Corner.FrontLeft || wheel.corner == Corner.FrontRight)
				{
					if (wheel.corner == Corner.FrontLeft)
					{
						leftTransform = wheel.transform;
					}
					else if (wheel.corner == Corner.FrontRight)
					{
						rightTransform = wheel.transform;
					}

					// A type with a single joint is treated as a solid axle: the wheel's x is
					// offset from its original x, and y and z are zeroed.
					if (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints.Count == 1)
					{
						// Offset away from the centre by half the tire width plus the suspension
						// width, e.g. originalPos.x -0.8, tire width 12 and suspension width 2
						// give -0.8 - 0.1518 - 0.0506 = -1.0024.
						wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits, 0, 0);

						// Joints and the suspension object are re-enabled one frame later; this
						// undoes the deactivation done by SuspensionLift or SuspensionSelect.
						StartCoroutine(WaitAFrame(delegate
						{
							foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
							{
								joint.configurableJoint.gameObject.SetActive(true);
							}
							TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(true);
							if (startYPos != null)
							{
								TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].transform.localPosition = new Vector3(TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].transform.localPosition.x, (float)startYPos, TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].transform.localPosition.z);
							}
						}));
					}
					else
					{
						// Independent front: instead of moving wheels, the Left joint moves toward
						// -x and the Right joint toward +x from its stored position by the
						// suspension width, with joint objects disabled while they move.
						foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
						{
							if ((joint.configurableJoint.name).Equals("Left") && wheel.corner == Corner.FrontLeft)
							{
								joint.configurableJoint.gameObject.SetActive(false);
								joint.transform.localPosition = new Vector3(joint.pos.x - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits, joint.pos.y, joint.pos.z);
							}
							else if ((joint.configurableJoint.name).Equals("Right") && wheel.corner == Corner.FrontRight)
							{
								joint.configurableJoint.gameObject.SetActive(false);
								joint.transform.localPosition = new Vector3(joint.pos.x + TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits, joint.pos.y, joint.pos.z);
							}
						}
						StartCoroutine(WaitAFrame(delegate
						{
							foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
							{

								joint.configurableJoint.gameObject.SetActive(true);

								// Height restoration waits a second frame after the joint is
								// re-enabled; each joint gets its own coroutine capturing that
								// joint.
								StartCoroutine(WaitAFrame(delegate
								{
									if (startYPos != null)
									{
										joint.configurableJoint.transform.localPosition = new Vector3(joint.configurableJoint.transform.localPosition.x, (float)startYPos, joint.configurableJoint.transform.localPosition.z);
									}
								}));
							}
							TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(true);
						}));
					}
				}

			}
			// The axle length is the world-space distance between the front-left and front-right
			// wheel transforms after they have moved; it stays 0 when no right wheel is found.
			if (rightTransform)
			{
				suspensionLength = Vector3.Distance(leftTransform.position, rightTransform.position);
			}


			if (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].axle != null)
			{
				// The axle model's x scale is widthRatio * length * axleMultiplier, so wider
				// settings stretch the visible axle.
				TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].axle.localScale = new Vector3(TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].widthRatio * suspensionLength * TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].axleMultiplier, 1, 1);
			}
			// Only an interactive step adds a cart entry, priced 500 per width index; re-runs with
			// increment 0 from other setters add nothing.
			if (!isFromSave && increment != 0)
			{
				PurchaseManager.SelectUpgrade(CartPurchaseType.SuspensionFrontWidth, frontSuspTypeIndex, 500 * frontSuspWidthIndex, frontSuspWidthIndex);
			}
		}
		else
		{
			rearSuspWidthIndex += increment;
			if (rearSuspWidthIndex <= 0)
			{
				rearSuspWidthIndex = 0;
			}
			else if (rearSuspWidthIndex >= TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.widths.Count - 1)
			{
				rearSuspWidthIndex = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.widths.Count - 1;
			}

			float suspensionLength = 0;
			Transform leftTransform = null, rightTransform = null;
			foreach (var wheel in TruckMainSlave.Instance.wheels)
			{
				if (wheel.corner == Corner.RearLeft || wheel.corner == Corner.RearRight)
				{
					if (wheel.corner == Corner.RearLeft)
					{
						leftTransform = wheel.transform;
					}
					else if (wheel.corner == Corner.RearRight)
					{
						rightTransform = wheel.transform;
					}

					// The rear always uses the solid-axle formula, whatever its joint count.
					wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.widths[rearSuspWidthIndex] * InchesToUnits, 0, 0);
				}


			}
			// Rear re-activation happens one frame later, and the height restore one frame after
			// that.
			StartCoroutine(WaitAFrame(delegate
			{
				foreach (var joint in TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionJoints)
				{
					joint.configurableJoint.gameObject.SetActive(true);
				}
				TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(true);
				StartCoroutine(WaitAFrame(delegate
				{
					if (startYPos != null)
					{
						TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].transform.localPosition = new Vector3(TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].transform.localPosition.x, (float)startYPos, TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].transform.localPosition.z);
					}
				}));
			}));

			if (rightTransform)
			{
				suspensionLength = Vector3.Distance(leftTransform.position, rightTransform.position);
			}

			if (TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].axle != null)
			{
				TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].axle.localScale = new Vector3(TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].widthRatio * suspensionLength * TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].axleMultiplier, 1, 1);
			}
			if (!isFromSave && increment != 0)
			{
				PurchaseManager.SelectUpgrade(CartPurchaseType.SuspensionRearWidth, rearSuspTypeIndex, 500 * rearSuspWidthIndex, rearSuspWidthIndex);
			}
		}
	}

	/// <summary>
	/// True when the requested side's lift index is 0.
	/// </summary>
	public bool SuspensionLiftAtBeginning(FrontOrRear side)
	{
		bool isAtBeginning = false;

		if (frontSuspLiftIndex == 0 && side == FrontOrRear.Front)
		{
			isAtBeginning = true;
		}
		else if (rearSuspLiftIndex == 0 && side == FrontOrRear.Rear)
		{
			isAtBeginning = true;
		}
		return isAtBeginning;
	}

	public bool SuspensionLiftAtEnd(FrontOrRear side)
	{
		bool isAtEnd = false;
		// Both checks run, but each is gated on side, so only the requested side can set the
		// result.
		if (frontSuspLiftIndex == TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts.Count - 1 && side == FrontOrRear.Front)
		{
			isAtEnd = true;
		}
		if (rearSuspLiftIndex == TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts.Count - 1 && side == FrontOrRear.Rear)
		{
			isAtEnd = true;
		}

		return isAtEnd;
	}
	/// <summary>
	/// Target local y that SuspensionLift gives the selected front suspension: its original y
	/// lowered by lift * 0.0253.
	/// </summary>
	public float GetFrontSuspensionLiftAmount()
	{
		return TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].originalPos.y - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts[frontSuspLiftIndex] * InchesToUnits;
	}

	/// <summary>
	/// Independent front suspension is identified by having more than one joint, the same test the
	/// width, select and tire code uses to choose between the two wheel placements.
	/// </summary>
	public bool IsIFS()
	{
		if (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints.Count > 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public float GetRearSuspensionLiftAmount()
	{
		return TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].originalPos.y - TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts[rearSuspLiftIndex] * InchesToUnits;
	}

	

	/// <summary>
	/// Lowers the selected suspension's local y by the chosen lift below its original position,
	/// adjusts the optional model bone, then calls SuspensionWidth with increment 0 so wheels are
	/// re-placed and joints re-enabled. An interactive step adds a cart entry priced 500 per lift
	/// index.
	/// </summary>
	public void SuspensionLift(int increment, FrontOrRear side, bool isFromSave = false)
	{

		if (side == FrontOrRear.Front)
		{
			// The first joint's current height is captured before anything moves and is handed to
			// SuspensionWidth, which writes it back after re-activation.
			float height = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints[0].transform.localPosition.y;
			frontSuspLiftIndex += increment;
			if (frontSuspLiftIndex <= 0)
			{
				frontSuspLiftIndex = 0;
			}
			else if (frontSuspLiftIndex >= TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts.Count - 1)
			{
				frontSuspLiftIndex = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts.Count - 1;
			}

			// e.g. originalPos.y 0.5 and a lift of 4 give 0.5 - 4 * 0.0253 = 0.3988.
			float newHeight = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].originalPos.y - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts[frontSuspLiftIndex] * InchesToUnits;

			// The suspension object is disabled while it is repositioned and its rotation reset;
			// SuspensionWidth schedules the re-enable for the next frame.
			TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(false);
			TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].transform.localPosition = new Vector3(TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].originalPos.x, newHeight, TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].originalPos.z);
			TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].transform.localRotation = Quaternion.identity;

			if (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionBaseModelBone != null)
			{
				// The model bone gets its own height from its stored original y, scaled by the
				// type's adjustment factor plus its addition.
				newHeight = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].originalsuspensionBaseModelBonePos.y - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.lifts[frontSuspLiftIndex] * InchesToUnits;

				TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionBaseModelBone.localPosition = new Vector3(TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].originalsuspensionBaseModelBonePos.x,
					newHeight * TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionBaseModelAdsjustment + TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionBaseModelAddition,
					TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].originalsuspensionBaseModelBonePos.z);
			}

			// Increment 0 leaves the width index as it is; the lift's isFromSave is passed on, and
			// with increment 0 no width cart entry is added either way.
			SuspensionWidth(0, FrontOrRear.Front, isFromSave, height);
			if (!isFromSave && increment != 0)
			{
				PurchaseManager.SelectUpgrade(CartPurchaseType.SuspensionFrontHeight, frontSuspTypeIndex, 500 * frontSuspLiftIndex, frontSuspLiftIndex);
			}
		}
		else
		{
			// Rear branch mirrors the front, using the rear type's first joint, lifts list and
			// model bone.
			float height = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionJoints[0].transform.localPosition.y;
			rearSuspLiftIndex += increment;
			if (rearSuspLiftIndex <= 0)
			{
				rearSuspLiftIndex = 0;
			}
			else if (rearSuspLiftIndex >= TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts.Count - 1)
			{
				rearSuspLiftIndex = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts.Count - 1;
			}

			float newHeight = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].originalPos.y - TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts[rearSuspLiftIndex] * InchesToUnits;

			TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(false);
			TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].transform.localPosition = new Vector3(TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].originalPos.x, newHeight, TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].originalPos.z);
			TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].transform.localRotation = Quaternion.identity;

			if (TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionBaseModelBone != null)
			{
				newHeight = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].originalsuspensionBaseModelBonePos.y - TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.lifts[rearSuspLiftIndex] * InchesToUnits;

				TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionBaseModelBone.localPosition = new Vector3(TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].originalsuspensionBaseModelBonePos.x,
					newHeight * TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionBaseModelAdsjustment + TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionBaseModelAddition,
					TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].originalsuspensionBaseModelBonePos.z);
			}
			SuspensionWidth(0, FrontOrRear.Rear, isFromSave, height);
			if (!isFromSave && increment != 0)
			{
				PurchaseManager.SelectUpgrade(CartPurchaseType.SuspensionRearHeight, rearSuspTypeIndex, 500 * rearSuspLiftIndex, rearSuspLiftIndex);
			}
		}

	}

	/// <summary>
	/// Runs the action after one frame; yield return 0 suspends the coroutine until the next frame.
	/// Nested calls wait two frames.
	/// </summary>
	IEnumerator WaitAFrame(Action method)
	{
		yield return 0;
		method();
	}


	#region Suspension tuning and selection
	/// <summary>
	/// Sets spring stiffness on every joint of the selected type for one side; amount is a fraction
	/// between the type's springMin and springMax, and the angular Z limit gets twice the linear
	/// spring.
	/// </summary>
	public void SuspensionSpring(float amount, FrontOrRear side, bool isFromSave = false)
	{
		if (side == FrontOrRear.Front)
		{
			frontSuspSpringAmount = amount;
			foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
			{
				// SoftJointLimit is a struct and linearLimit returns a copy, so bounciness, damper
				// and limit are copied from the current value and the whole struct is assigned
				// back.
				SoftJointLimit limit = new SoftJointLimit();
				limit.bounciness = joint.configurableJoint.linearLimit.bounciness;
				limit.damper = joint.configurableJoint.linearLimit.damper;
				limit.limit = joint.configurableJoint.linearLimit.limit;
				// e.g. springMin 1000, springMax 5000 and amount 0.5 give 0.5 * 4000 + 1000 =
				// 3000.
				limit.spring = amount * (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.springMax - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.springMin) + TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.springMin;
				joint.configurableJoint.linearLimit = limit;

				limit.bounciness = joint.configurableJoint.angularZLimit.bounciness;
				limit.damper = joint.configurableJoint.angularZLimit.damper;
				limit.limit = joint.configurableJoint.angularZLimit.limit;
				// With the same numbers the angular spring is 0.5 * 4000 * 2 + 1000 * 2 = 6000.
				limit.spring = amount * (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.springMax - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.springMin) * 2f + TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.springMin * 2f;
				joint.configurableJoint.angularZLimit = limit;
			}
		}
		else
		{
			rearSuspSpringAmount = amount;
			foreach (var joint in TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionJoints)
			{
				SoftJointLimit limit = new SoftJointLimit();
				limit.bounciness = joint.configurableJoint.linearLimit.bounciness;
				limit.damper = joint.configurableJoint.linearLimit.damper;
				limit.limit = joint.configurableJoint.linearLimit.limit;
				limit.spring = amount * (TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.springMax - TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.springMin) + TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.springMin;
				joint.configurableJoint.linearLimit = limit;

				limit.bounciness = joint.configurableJoint.angularZLimit.bounciness;
				limit.damper = joint.configurableJoint.angularZLimit.damper;
				limit.limit = joint.configurableJoint.angularZLimit.limit;
				limit.spring = amount * (TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.springMax - TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.springMin) * 2f + TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.springMin * 2f;
				joint.configurableJoint.angularZLimit = limit;
			}
		}
	}

	/// <summary>
	/// Same pattern as SuspensionSpring but for the damper, keeping each limit's spring, bounciness
	/// and limit; the angular damper is again twice the linear one.
	/// </summary>
	public void SuspensionDamp(float amount, FrontOrRear side, bool isFromSave = false)
	{
		if (side == FrontOrRear.Front)
		{

			frontSuspDampAmount = amount;
			foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
			{
				SoftJointLimit limit = new SoftJointLimit();
				limit.bounciness = joint.configurableJoint.linearLimit.bounciness;
				limit.spring = joint.configurableJoint.linearLimit.spring;
				limit.limit = joint.configurableJoint.linearLimit.limit;
				limit.damper = amount * (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.dampMax - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.dampMin) + TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.dampMin;
				joint.configurableJoint.linearLimit = limit;

				limit.bounciness = joint.configurableJoint.angularZLimit.bounciness;
				limit.spring = joint.configurableJoint.angularZLimit.spring;
				limit.limit = joint.configurableJoint.angularZLimit.limit;
				limit.damper = amount * (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.dampMax - TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.dampMin) * 2f + TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.dampMin * 2f;
				joint.configurableJoint.angularZLimit = limit;
			}
		}
		else
		{
			rearSuspDampAmount = amount;
			foreach (var joint in TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionJoints)
			{
				SoftJointLimit limit = new SoftJointLimit();
				limit.bounciness = joint.configurableJoint.linearLimit.bounciness;
				limit.spring = joint.configurableJoint.linearLimit.spring;
				limit.limit = joint.configurableJoint.linearLimit.limit;
				limit.damper = amount * (TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.dampMax - TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.dampMin) + TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.dampMin;
				joint.configurableJoint.linearLimit = limit;

				limit.bounciness = joint.configurableJoint.angularZLimit.bounciness;
				limit.spring = joint.configurableJoint.angularZLimit.spring;
				limit.limit = joint.configurableJoint.angularZLimit.limit;
				limit.damper = amount * (TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.dampMax - TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.dampMin) * 2f + TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.dampMin * 2f;
				joint.configurableJoint.angularZLimit = limit;
			}
		}
	}

	/// <summary>
	/// Chooses the front or rear suspension type and rebuilds that side: reparents wheels onto the
	/// new type's bodies, shows only the chosen type, resets its joints and reapplies lift. From a
	/// save, increment is the absolute type index; otherwise it steps through the list with
	/// wrap-around and resets stiffness, lift, width and the cart.
	/// </summary>
	public void SuspensionSelect(int increment, FrontOrRear side, bool isFromSave = false)
	{
		if (side == FrontOrRear.Front)
		{
			if (isFromSave)
			{
				// No bounds check on this path; a saved index must be valid for the slave's list.
				frontSuspTypeIndex = increment;
			}
			else
			{
				// Wraps in both directions, e.g. with 3 types, 2 + 1 becomes 0 and 0 - 1 becomes
				// 2.
				frontSuspTypeIndex += increment;
				if (frontSuspTypeIndex < 0)
				{
					frontSuspTypeIndex = TruckMainSlave.Instance.frontSuspensions.Count - 1;
				}
				else if (frontSuspTypeIndex > TruckMainSlave.Instance.frontSuspensions.Count - 1)
				{
					frontSuspTypeIndex = 0;
				}

					// The index already points at the new type, so the 0.5 stiffness lands on the
					// new type's joints; the sliders are moved to match.
					SuspensionDamp(0.5f, FrontOrRear.Front, true);
					SuspensionSpring(0.5f, FrontOrRear.Front, true);
					SuspensionSelectionGUI.Instance.SetSlidersTo50();
			}


			foreach (var wheel in TruckMainSlave.Instance.wheels)
			{
				// Solid-axle front: both front wheels become children of the suspension body, with
				// y and z zeroed and rotation reset, and take the suspension's rigidbody as their
				// body.
				if (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints.Count == 1)
				{
					if (wheel.corner == Corner.FrontLeft || wheel.corner == Corner.FrontRight)
					{
						wheel.wheel.transform.parent = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].transform;
						wheel.wheel.transform.localPosition = new Vector3(wheel.wheel.transform.localPosition.x, 0, 0);
						wheel.wheel.transform.localRotation = Quaternion.identity;
						wheel.wheel.body = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].rigidbody;
					}
					// With a single joint the per-joint placement below is skipped for every
					// wheel, including rear wheels.
					continue;
				}
				foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
				{
					if ((joint.configurableJoint.name).Equals("Left") && wheel.corner == Corner.FrontLeft)
					{
						// Independent front: each wheel is parented to the ifs object of the joint
						// named Left or Right that matches its corner, and the ifs keeps a
						// reference to the wheel transform.
						wheel.wheel.transform.parent = joint.ifs.transform;
						joint.ifs.wheel = wheel.wheel.transform;
						// y is the ifs y times half the tire width, plus the wheel's absolute
						// original y, minus half the tire width (plus it on the right side); e.g.
						// ifs y 1, tire width 12 and original y 0.9 give 0.9 on the left and
						// 1.2036 on the right.
						wheel.wheel.transform.localPosition = new Vector3(joint.ifs.position.x, joint.ifs.position.y * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) - TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f, joint.ifs.position.z);
						// Wheels on independent joints are turned 90 degrees about z relative to
						// their ifs parent, unlike the identity rotation used on a solid axle.
						wheel.wheel.transform.localRotation = Quaternion.Euler(0, 0, 90);
						wheel.wheel.body = joint.configurableJoint.rigidbody;
					}
					else if ((joint.configurableJoint.name).Equals("Right") && wheel.corner == Corner.FrontRight)
					{
						wheel.wheel.transform.parent = joint.ifs.transform;
						joint.ifs.wheel = wheel.wheel.transform;
						wheel.wheel.transform.localPosition = new Vector3(joint.ifs.position.x, joint.ifs.position.y * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) + TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f, joint.ifs.position.z);

						wheel.wheel.transform.localRotation = Quaternion.Euler(0, 0, 90);
						wheel.wheel.body = joint.configurableJoint.rigidbody;
					}
				}
			}

			// Only the chosen type stays visible; every other type's model and object is
			// deactivated.
			for (int i = 0; i < TruckMainSlave.Instance.frontSuspensions.Count; i++)
			{
				if (i == frontSuspTypeIndex)
				{
					TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].model.SetActive(true);

					foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
					{
						// Joints go back to their stored pose and are disabled, then each is
						// re-enabled one frame later.
						joint.configurableJoint.transform.localRotation = joint.rot;
						joint.configurableJoint.transform.localPosition = joint.pos;
						joint.configurableJoint.gameObject.SetActive(false);

						StartCoroutine(WaitAFrame(delegate
						{
							joint.configurableJoint.gameObject.SetActive(true);
						}));
					}
					TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(false);
					StartCoroutine(WaitAFrame(delegate
					{
						TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].gameObject.SetActive(true);
					}));
					// Reapplies the current lift index to the new type; increment 0 adds no cart
					// entry.
					SuspensionLift(0, FrontOrRear.Front, isFromSave);
				}
				else
				{
					TruckMainSlave.Instance.frontSuspensions[i].model.SetActive(false);
					TruckMainSlave.Instance.frontSuspensions[i].gameObject.SetActive(false);
				}
			}

			

			if (!isFromSave)
			{
				// Lift and width purchases for this side are cleared before the type purchase of
				// 2000 is added.
				ShoppingCartGUI.Instance.RemoveSuspensionPurchases(true, FrontOrRear.Front);

				PurchaseManager.SelectUpgrade(CartPurchaseType.SuspensionFrontType, frontSuspTypeIndex, 2000);
				// Lift and width return to the new type's defaults and are applied in from-save
				// mode, so no extra cart entries appear, then the suspension GUI is reset.
				frontSuspLiftIndex = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].defaultHeightIndex;
				frontSuspWidthIndex = TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].defaultWidthIndex;
				SuspensionLift(0, FrontOrRear.Front, true);
				SuspensionWidth(0, FrontOrRear.Front, true);
				SuspensionSelectionGUI.Instance.ResetSuspensionGUI();
			}
		}
		else
		{
			// Rear mirrors the front, except that rear wheels are always reparented to the
			// suspension body whatever its joint count.
			if (isFromSave)
			{
				rearSuspTypeIndex = increment;
			}
			else
			{
				rearSuspTypeIndex += increment;
				if (rearSuspTypeIndex < 0)
				{
					rearSuspTypeIndex = TruckMainSlave.Instance.rearSuspensions.Count - 1;
				}
				else if (rearSuspTypeIndex > TruckMainSlave.Instance.rearSuspensions.Count - 1)
				{
					rearSuspTypeIndex = 0;
				}

					SuspensionDamp(0.5f, FrontOrRear.Rear, true);
					SuspensionSpring(0.5f, FrontOrRear.Rear, true);
					SuspensionSelectionGUI.Instance.SetSlidersTo50();
			}


			foreach (var wheel in TruckMainSlave.Instance.wheels)
			{
				if (wheel.corner == Corner.RearLeft || wheel.corner == Corner.RearRight)
				{
					wheel.wheel.transform.parent = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].transform;
					wheel.wheel.transform.localPosition = new Vector3(wheel.wheel.transform.localPosition.x, 0, 0);
					wheel.wheel.transform.localRotation = Quaternion.identity;
					wheel.wheel.body = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].rigidbody;
				}
			}

			for (int i = 0; i < TruckMainSlave.Instance.rearSuspensions.Count; i++)
			{
				if (i == rearSuspTypeIndex)
				{
					TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].model.SetActive(true);

					foreach (var joint in TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionJoints)
					{
						joint.configurableJoint.transform.localRotation = joint.rot;
						joint.configurableJoint.transform.localPosition = joint.pos;
						joint.configurableJoint.gameObject.SetActive(false);

						StartCoroutine(WaitAFrame(delegate
						{
							joint.configurableJoint.gameObject.SetActive(true);
						}));
					}
					TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(false);
					StartCoroutine(WaitAFrame(delegate
					{
						TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].gameObject.SetActive(true);
					}));
					SuspensionLift(0, FrontOrRear.Rear, isFromSave);

				}
				else
				{
					TruckMainSlave.Instance.rearSuspensions[i].model.SetActive(false);
					TruckMainSlave.Instance.rearSuspensions[i].gameObject.SetActive(false);
				}
			}

			

			if (!isFromSave)
			{
				ShoppingCartGUI.Instance.RemoveSuspensionPurchases(true, FrontOrRear.Rear);

				PurchaseManager.SelectUpgrade(CartPurchaseType.SuspensionRearType, rearSuspTypeIndex, 2000);
				rearSuspLiftIndex = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].defaultHeightIndex;
				rearSuspWidthIndex = TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].defaultWidthIndex;
				SuspensionLift(0, FrontOrRear.Rear, true);
				SuspensionWidth(0, FrontOrRear.Rear, true);
				SuspensionSelectionGUI.Instance.ResetSuspensionGUI();
			}
		}
	}
	#endregion
	#endregion

	#region Wheel setups
	/// <summary>
	/// Indices into the slave's width, height and rim lists and into the wheel and tire material
	/// variants.
	/// </summary>
	int tireWidthIndex, tireHeightIndex, wheelSizeIndex, wheelIndex, tireIndex;



	/// <summary>
	/// Replays saved wheel indices in a fixed order: tire width, tire height, rim size, rim
	/// variant, tire variant. Each call runs with isFromSave true, so none of them adds a cart
	/// entry.
	/// </summary>
	public void SetWheelOption(CurrentWheelOption options)
	{
		TireWidth(options.widthIndex, true);
		TireHeight(options.heightIndex, true);
		WheelSize(options.wheelSizeIndex, true);
		WheelSelect(options.wheelIndex, true);
		TireSelect(options.tireIndex, true);

	}

	public CurrentWheelOption GetWheelOption()
	{
		CurrentWheelOption options = new CurrentWheelOption();
		options.widthIndex = tireWidthIndex;
		options.heightIndex = tireHeightIndex;
		options.wheelSizeIndex = wheelSizeIndex;
		options.wheelIndex = wheelIndex;
		options.tireIndex = tireIndex;

		return options;
	}

	public string GetWheelOption(bool shouldReturnString)
	{
		string options = tireWidthIndex + ","
			+ tireHeightIndex + ","
			+ wheelSizeIndex + ","
			+ wheelIndex + ","
			+ tireIndex;

		return options;
	}

	/// <summary>
	/// True when the tire width index is 0.
	/// </summary>
	public bool TireWidthAtBeginning()
	{
		bool isAtBeginning = false;

		if (tireWidthIndex == 0)
		{
			isAtBeginning = true;
		}
		return isAtBeginning;
	}

	public bool TireWidthAtEnd()
	{
		bool isAtEnd = false;
		if (tireWidthIndex == TruckMainSlave.Instance.wheelOptions.widths.Count - 1)
		{
			isAtEnd = true;
		}

		return isAtEnd;
	}

	/// <summary>
	/// Sets tire width: scales the wheel and tire bones, sets the physics width, re-places every
	/// wheel for its suspension type, and updates the skidmark width. From a save, increment is the
	/// absolute index; otherwise it is added and clamped.
	/// </summary>
	public void TireWidth(int increment, bool isFromSave = false)
	{
		if (isFromSave)
		{
			tireWidthIndex = increment;
		}
		else
		{
			tireWidthIndex += increment;
			if (tireWidthIndex <= 0)
			{
				tireWidthIndex = 0;
			}
			else if (tireWidthIndex >= TruckMainSlave.Instance.wheelOptions.widths.Count - 1)
			{
				tireWidthIndex = TruckMainSlave.Instance.wheelOptions.widths.Count - 1;
			}
		}

		foreach (var wheel in TruckMainSlave.Instance.wheels)
		{
			if (wheel.wheelBone != null)
			{
				// e.g. a width of 14 scales the bones' x to 14 / 7 = 2, leaving y and z unchanged.
				wheel.wheelBone.transform.localScale = new Vector3(TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] / tireWdithMultiplier, wheel.wheelBone.transform.localScale.y, wheel.wheelBone.transform.localScale.z);
			}
			if (wheel.tireBone != null)
			{
				wheel.tireBone.transform.localScale = new Vector3(TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] / tireWdithMultiplier, wheel.tireBone.transform.localScale.y, wheel.tireBone.transform.localScale.z);
			}
			// Physics width in scene units, e.g. 12 * 0.0253 = 0.3036.
			wheel.wheel.width = TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits;


			// Front placement uses the same solid-axle and independent formulas as SuspensionWidth
			// and SuspensionSelect, so all three must stay consistent.
			if (wheel.corner == Corner.FrontLeft || wheel.corner == Corner.FrontRight)
			{
				if (TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints.Count == 1)
				{
					wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionOptions.widths[frontSuspWidthIndex] * InchesToUnits, 0, 0);
				}
				else
				{
					foreach (var joint in TruckMainSlave.Instance.frontSuspensions[frontSuspTypeIndex].suspensionJoints)
					{
						if ((joint.configurableJoint.name).Equals("Left") && wheel.corner == Corner.FrontLeft)
						{
							wheel.wheel.transform.localPosition = new Vector3(joint.ifs.position.x, joint.ifs.position.y * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) - TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f, joint.ifs.position.z);
						}
						else if ((joint.configurableJoint.name).Equals("Right") && wheel.corner == Corner.FrontRight)
						{
							wheel.wheel.transform.localPosition = new Vector3(joint.ifs.position.x, joint.ifs.position.y * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + wheel.originalPos.y * Mathf.Sign(wheel.originalPos.y) + TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f, joint.ifs.position.z);
						}
					}
				}
			}
			else if (wheel.corner == Corner.RearLeft || wheel.corner == Corner.RearRight)
			{
				wheel.wheel.transform.localPosition = new Vector3(wheel.originalPos.x + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.wheelOptions.widths[tireWidthIndex] * InchesToUnits / 2f + Mathf.Sign(wheel.originalPos.x) * TruckMainSlave.Instance.rearSuspensions[rearSuspTypeIndex].suspensionOptions.widths[rearSuspWidthIndex] * InchesToUnits, 0, 0);
			}
		}

		// Skidmark width follows the first wheel, so every wheel is expected to share one width.
		skidmarks.MARK_WIDTH = TruckMainSlave.Instance.wheels[0].wheel.width;
		// Both sides are rerun with increment 0 in from-save mode to rescale the axles and
		// re-enable joints, with no width cart entries.
		SuspensionWidth(0, FrontOrRear.Front, true);
		SuspensionWidth(0, FrontOrRear.Rear, true);

		if (!isFromSave)
		{
			// Tire width costs 1000 per index step, e.g. index 3 costs 3000.
			PurchaseManager.SelectUpgrade(CartPurchaseType.TireWidth, tireWidthIndex, 1000 * tireWidthIndex);
		}
	}

	/// <summary>
	/// True when the tire height index is 0.
	/// </summary>
	public bool TireHeightAtBeginning()
	{
		bool isAtBeginning = false;

		if (tireHeightIndex == 0)
		{
			isAtBeginning = true;
		}
		return isAtBeginning;
	}

	public bool TireHeightAtEnd()
	{
		bool isAtEnd = false;
		if (tireHeightIndex == TruckMainSlave.Instance.wheelOptions.heights.Count - 1)
		{
			isAtEnd = true;
		}

		return isAtEnd;
	}

	/// <summary>
	/// Sets tire diameter: scales the tire bone's y and z, sets the physics radius, and resizes the
	/// sphere collider from the rim and tire radii. When the tire gets too close to the rim, the
	/// GUI is asked to step the rim size down.
	/// </summary>
	public void TireHeight(int increment, bool isFromSave = false)
	{
		// A saved value of -1 is not stored as an index but applied as a step down from the
		// current index, then clamped at 0; no cart entry is added, since isFromSave stays true.
		if (isFromSave && increment != -1)
		{
			tireHeightIndex = increment;
		}
		else
		{
			tireHeightIndex += increment;
			if (tireHeightIndex <= 0)
			{
				tireHeightIndex = 0;
			}
			else if (tireHeightIndex >= TruckMainSlave.Instance.wheelOptions.heights.Count - 1)
			{
				tireHeightIndex = TruckMainSlave.Instance.wheelOptions.heights.Count - 1;
			}

		}

		foreach (var wheel in TruckMainSlave.Instance.wheels)
		{

			if (wheel.tireBone != null)
			{
				// e.g. a height of 35 scales y and z to 35 / 22 ≈ 1.59.
				wheel.tireBone.transform.localScale = new Vector3(wheel.tireBone.transform.localScale.x, TruckMainSlave.Instance.wheelOptions.heights[tireHeightIndex] / tireHeightMultiplier, TruckMainSlave.Instance.wheelOptions.heights[tireHeightIndex] / tireHeightMultiplier);
			}
			// Radius is half the height in scene units, e.g. 35 * 0.0253 / 2 = 0.44275.
			wheel.wheel.radius = TruckMainSlave.Instance.wheelOptions.heights[tireHeightIndex] * InchesToUnits / 2f;
			// The collider sits between rim and tire, e.g. rim radius 0.21505 and tire radius
			// 0.44275 give (0.21505 + 0.44275) / 2.5 ≈ 0.2631; WheelSize recomputes it the same
			// way.
			wheel.wheel.sphereCollider.radius = (wheel.wheel.rimRadius + wheel.wheel.radius) / 2.5f;

		}

		// On interactive changes, a tire radius less than 0.1 above the rim radius, e.g. 0.3
		// against 0.21505 + 0.1 = 0.31505, triggers a rim size step down through the GUI; only the
		// first wheel is checked.
		if (!isFromSave && TruckMainSlave.Instance.wheels[0].wheel.radius < TruckMainSlave.Instance.wheels[0].wheel.rimRadius + 0.1f)
		{
			Debug.Log("Wheel size");
			TireSizeGUI.Instance.WheelSizeDown(isFromSave);
		}
		if (!isFromSave)
		{

			// Tire height costs 500 per index step.
			PurchaseManager.SelectUpgrade(CartPurchaseType.TireHeight, tireHeightIndex, 500 * tireHeightIndex);
		}

	}

	/// <summary>
	/// True when the rim size index is 0.
	/// </summary>
	public bool WheelSizeAtBeginning()
	{
		bool isAtBeginning = false;

		if (wheelSizeIndex == 0)
		{
			isAtBeginning = true;
		}
		return isAtBeginning;
	}

	public bool WheelSizeAtEnd()
	{
		bool isAtEnd = false;
		if (wheelSizeIndex == TruckMainSlave.Instance.wheelOptions.rims.Count - 1)
		{
			isAtEnd = true;
		}

		return isAtEnd;
	}

	/// <summary>
	/// Sets rim diameter: scales the wheel bone's y and z, sets the rim radius, and resizes the
	/// collider. When the rim gets within 0.1 of the tire radius, the GUI is asked to raise the
	/// tire height, mirroring TireHeight.
	/// </summary>
	public void WheelSize(int increment, bool isFromSave = false)
	{
		if (isFromSave)
		{
			wheelSizeIndex = increment;
		}
		else
		{
			wheelSizeIndex += increment;
			// The upper bound is checked first; with a single rim entry both bounds are 0, and the
			// result is the same either way.
			if (wheelSizeIndex >= TruckMainSlave.Instance.wheelOptions.rims.Count - 1)
			{
				wheelSizeIndex = TruckMainSlave.Instance.wheelOptions.rims.Count - 1;

			}
			else if (wheelSizeIndex <= 0)
			{
				wheelSizeIndex = 0;
			}

		}

		foreach (var wheel in TruckMainSlave.Instance.wheels)
		{
			if (wheel.wheelBone != null)
			{
				wheel.wheelBone.transform.localScale = new Vector3(wheel.wheelBone.transform.localScale.x, TruckMainSlave.Instance.wheelOptions.rims[wheelSizeIndex] / rimHeightMultiplier, TruckMainSlave.Instance.wheelOptions.rims[wheelSizeIndex] / rimHeightMultiplier);
			}
			// e.g. a rim of 17 gives 17 * 0.0253 / 2 = 0.21505.
			wheel.wheel.rimRadius = TruckMainSlave.Instance.wheelOptions.rims[wheelSizeIndex] * InchesToUnits / 2f;
			wheel.wheel.sphereCollider.radius = (wheel.wheel.rimRadius + wheel.wheel.radius) / 2.5f;
		}

		// Only interactive changes trigger the tire step-up, and only the first wheel is checked.
		if (!isFromSave && TruckMainSlave.Instance.wheels[0].wheel.rimRadius + 0.1f > TruckMainSlave.Instance.wheels[0].wheel.radius)
		{
			TireSizeGUI.Instance.TireHeightUp(isFromSave);
		}
		if (!isFromSave)
		{

			// Rim size costs 500 per index step.
			PurchaseManager.SelectUpgrade(CartPurchaseType.RimHeight, wheelSizeIndex, 500 * wheelSizeIndex);
		}
	}

	/// <summary>
	/// Picks the wheel material variant; interactive steps wrap within the variant count of
	/// wheelMat, e.g. with 4 variants, 3 + 1 becomes 0. The chosen index is applied through
	/// SubstanceManager, and an interactive pick adds a flat cart price of 500.
	/// </summary>
	public void WheelSelect(int increment, bool isFromSave = false)
	{
		if (isFromSave)
		{
			wheelIndex = increment;
		}
		else
		{
			wheelIndex += increment;
			ProceduralMaterial mat = TruckMainSlave.Instance.wheels[0].mat;
			// Requires wheelMat to have been set by SetupTruckConnections, because the count is
			// read from it.
			int enumCount = SubstanceManager.GetEnumCount(EnumType.Wheels, wheelMat);
			if (wheelIndex < 0)
			{
				wheelIndex = enumCount - 1;
			}
			else if (wheelIndex > enumCount - 1)
			{
				wheelIndex = 0;
			}
		}
		// Applied on both paths; a saved index is not range-checked.
		SubstanceManager.ChangeEnum(EnumType.Wheels, wheelIndex);

		if (!isFromSave)
		{

			PurchaseManager.SelectUpgrade(CartPurchaseType.RimType, wheelIndex, 500);
		}
	}

	/// <summary>
	/// Same as WheelSelect for the tire variant; the count is also read from wheelMat, and an
	/// interactive pick costs a flat 500.
	/// </summary>
	public void TireSelect(int increment, bool isFromSave = false)
	{
		if (isFromSave)
		{
			tireIndex = increment;
		}
		else
		{
			tireIndex += increment;
			ProceduralMaterial mat = TruckMainSlave.Instance.wheels[0].mat;
			int enumCount = SubstanceManager.GetEnumCount(EnumType.Tires, wheelMat);
			if (tireIndex < 0)
			{
				tireIndex = enumCount - 1;
			}
			else if (tireIndex > enumCount - 1)
			{
				tireIndex = 0;
			}
		}
		SubstanceManager.ChangeEnum(EnumType.Tires, tireIndex);

		if (!isFromSave)
		{
			PurchaseManager.SelectUpgrade(CartPurchaseType.TireType, tireIndex, 500);
		}
	}
	#endregion

	#region loadparts and prices
	/// <summary>
	/// Rebuilds categories from the Resources text asset at "&lt;truck name&gt;/setup": each JSON
	/// category becomes a Category, each group a Group with an empty name, and each part name is
	/// resolved to a child of the slave's transform.
	/// </summary>
	public void LoadParts()
	{
		string truckJSON;
		// If the asset is missing, Resources.Load returns null and reading .text throws a
		// NullReferenceException.
		TextAsset setup = Resources.Load(currentTruckName + "/setup") as TextAsset;
		truckJSON = setup.text;
		TruckJson truck = JsonMapper.ToObject<TruckJson>(truckJSON);

		// Cleared first, so a reload replaces the previous truck's categories instead of merging
		// with them.
		categories.Clear();
		foreach (CategoriesJson categoriesJSON in truck.Categories)
		{
			Category category = new Category(categoriesJSON.CategoryName);

			foreach (GroupsJson groupJSON in categoriesJSON.Groups)
			{
				Group group = new Group(string.Empty);

				foreach (string partName in groupJSON.Parts)
				{
					// The search result comes back through a static field, so it is reset before
					// each search to keep an earlier hit from being reused.
					PartsSearch.TemporaryPart = null;
					PartsSearch.NameContains(partName, TruckMainSlave.Instance.transform);
					// A name that matches nothing is dropped, except "0", which keeps its slot as
					// a null entry so group positions still line up with the JSON.
					if (PartsSearch.TemporaryPart != null)
					{
						group.parts.Add(PartsSearch.TemporaryPart.gameObject);
					}
					else if (partName.Equals("0"))
					{
						group.parts.Add(null);
					}
				}
				category.groups.Add(group);
			}
			// Category names must be unique; Dictionary.Add throws an ArgumentException on a
			// duplicate key.
			categories.Add(category.name, category);
		}
	}

	/// <summary>
	/// Parses "&lt;truck name&gt;/prices" from Resources into upgradePrices; as with LoadParts, a
	/// missing asset makes the .text access throw.
	/// </summary>
	public void LoadPrices()
	{
		string upgradePricesJSON;
		TextAsset upgradePriceTextAsset = Resources.Load(currentTruckName + "/prices") as TextAsset;
		upgradePricesJSON = upgradePriceTextAsset.text;
		upgradePrices = JsonMapper.ToObject<UpgradePricesJson>(upgradePricesJSON);
	}
	#endregion
}
