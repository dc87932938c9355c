/*
 * Holds a truck's shared references and tuning data. It defines three Inspector-serializable
 * option containers and a component that caches the truck's cameras, dashboard, drivetrain, axles,
 * dynamics, controller and wheel models. The caching happens in Awake or in an earlier explicit
 * Init call. Other scripts reach the component through the lazily found Instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WheelOptions {
	public int widthDefault;
	public int rimsDefault;
	public int heightsDefault;
	public int wheelTypesDefault;
	public int tireTypesDefault;
	
	public List<float> widths = new List<float>();
	public List<int> rims = new List<int>();
	public List<int> heights = new List<int>();
	public List<int> wheelTypes = new List<int>();
	public List<int> tireType = new List<int>();
}

[System.Serializable]
public class SuspensionOptions {
	public float springMin;
	public float springMax;
	public float dampMin;
	public float dampMax;
	
	public List<int> lifts = new List<int>();
	
	public List<int> widths = new List<int>();
}

[System.Serializable]
public class PowertrainOptions {
	public int powerStart;
	public int powerEnd;
	public int powerTotalCost;
	
	public float tractionStart;
	public float tractionEnd;
	public int tractionTotalCost;
	
	public int brakesStart;
	public int brakesEnd;
	public int brakesTotalCost;	
}

public class TruckMainSlave : MonoBehaviour {
	#region Singleton
	static TruckMainSlave instance = null;
	
	public static TruckMainSlave Instance {
		get {
			if (instance == null) {
				// With several TruckMainSlave objects in the scene, this returns only one of them.
				// It stays null while none exist.
				instance = FindObjectOfType<TruckMainSlave>();
			}
			
			return instance;
		}
	}
	#endregion
	
	public GameObject truckRoot;
	public GameObject bodyParts;
	public GameObject bodyMatObject;
	public GameObject partsMatObject;
	public GameObject wheelMatObject;	
	
	public WheelOptions wheelOptions;
	public PowertrainOptions powertrainOptions;
	
	public GameObject upgradePartsRoot;
	public string upgradePartValuesFileName;
	
	public CarController carController;
	public DashBoard dashboard;
	public Drivetrain drivetrain;
	public Axles axles;
	public CarDynamics carDynamics;
	
	public List<WheelModel> wheels = new List<WheelModel>(4);
	public List<SuspensionModel> frontSuspensions = new List<SuspensionModel>();
	public List<SuspensionModel> rearSuspensions = new List<SuspensionModel>();
	
	bool isInitiated;
	public TruckCameras truckCameras;

	public Colors colors;
	[System.Serializable]
	public class Colors {
		public Color body;
		public Color metal;
		public Color tube;
		public Color axle;
		public Color ring;
		public Color spoke;
		public Color bolt;
	}
	
	void Awake () {		
		Init();
	}
		
	public void Init () {
		// The flag makes Init run only once, so another script may call it before this Awake runs,
		// and Awake then does nothing.
		if (isInitiated == false) {
			isInitiated = true;
			truckRoot = gameObject;
			// The lookups differ: cameras, dashboard, drivetrain and axles may sit on this object
			// or any child, while CarDynamics and CarController must be on this object itself.
			truckCameras = gameObject.GetComponentInChildren<TruckCameras>();
			dashboard = gameObject.GetComponentInChildren<DashBoard>();
			drivetrain = gameObject.GetComponentInChildren<Drivetrain>();
			axles = gameObject.GetComponentInChildren<Axles>();
			carDynamics = gameObject.GetComponent<CarDynamics>();
			carController = gameObject.GetComponent<CarController>();
			
			// The list is cleared first, so anything filled in through the Inspector is replaced
			// by the wheel models found here. This GetComponentsInChildren overload skips inactive
			// children.
			wheels.Clear();
			wheels.AddRange(gameObject.GetComponentsInChildren<WheelModel>());
		}
	}
	
	
}
