/*
 * Builds part-selection menus for each object tagged Car and shows one part per type on each
 * truck. A Truck instance reads the MeshRenderers under the truck's CombineMeshes child and
 * decodes the ones tagged Part from their object names. It files those parts into per-type lists,
 * each headed by a None placeholder, and hides them. Start then creates one popup per type for
 * every truck and wires each popup to SelectPart, which shows the chosen part and hides the others
 * of that type. The button is wired to SaveSetup, which stores the IDs of active parts in
 * PlayerPrefs for LoadSetup to restore.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class UpgradePartsOLD : MonoBehaviour {
	/// <summary>
	/// Member names must match the second underscore-separated field of part object names exactly,
	/// because Enum.Parse is case-sensitive and throws on any other text.
	/// </summary>
	public enum PartType {None, Bed, Cage, Bumper, Fender, Box, Hood, Light, Exhaust, Mirror, Slider, Rack, Gate, Shell}
	
	public GameObject uiGrid;
	public GameObject listPrefab;
	public UIButton button;
	
	static Dictionary<string, int> abz;
	
	public class Truck {
		GameObject truckParent;
		GameObject upgradePartsParent;
		
		List<MeshRenderer> upgradeParts = new List<MeshRenderer>();
		
		public List<Part> beds = new List<Part>();
		public List<Part> cages = new List<Part>();
		public List<Part> bumpers = new List<Part>();
		public List<Part> fenders = new List<Part>();
		public List<Part> boxes = new List<Part>();
		public List<Part> hoods = new List<Part>();
		public List<Part> exhausts = new List<Part>();
		public List<Part> mirrors = new List<Part>();
		public List<Part> lights = new List<Part>();
		public List<Part> sliders = new List<Part>();
		public List<Part> racks = new List<Part>();
		public List<Part> gates = new List<Part>();
		public List<Part> shells = new List<Part>();
		
		/// <summary>
		/// This dictionary is keyed by globalPartID across all types, so IDs must be unique per
		/// truck. Its sorted order puts negative placeholder IDs first in a saved setup.
		/// </summary>
		public SortedDictionary<int, Part> allParts = new SortedDictionary<int, Part>();
		
		public class Part {
			public int globalPartID;
			public PartType partType;
			public int partNumber;
			
			public string partName;
			
			public GameObject partGameObject;
			
			public int[] requireList;
			public int[] excludeList;
			
			/// <summary>
			/// This constructor builds the placeholder for choosing no part. It sets partNumber to
			/// -1 and creates a fresh empty GameObject at scene root, which starts active. Its
			/// require and exclude lists stay null, whereas parsed parts get empty arrays.
			/// </summary>
			public Part(int globalID, string noneName, PartType partType) {
				this.globalPartID = globalID;
				this.partType = partType;
				this.partNumber = -1;
				this.partName = noneName;
				this.partGameObject = new GameObject(partType.ToString() + " None");
			}
			
			public Part(int globalPartID, PartType partType, int partNumber, string partName, GameObject partGameObject, int[] requireList, int[] excludeList) {
				this.globalPartID = globalPartID;
				this.partType = partType;
				this.partNumber = partNumber;
				this.partName = partName;
				this.partGameObject = partGameObject;
				this.requireList = requireList;
				this.excludeList = excludeList;
			}
		}

		#region Construction
		public Truck(GameObject go) {
			truckParent = go;
			// Parts are looked up under the child that holds CombineMeshes. Without such a child,
			// GetComponentInChildren returns null and the .gameObject access throws.
			upgradePartsParent = truckParent.GetComponentInChildren<CombineMeshes>().gameObject;
			

			SetParts();
		}
		
		void SetParts() {
			upgradeParts.AddRange(upgradePartsParent.GetComponentsInChildren<MeshRenderer>());
			
			
			// add NONE Type here
			beds.Add(new Part(-1, "None", PartType.Bed));
			// Each type list starts with its placeholder at index 0, so popup item 0 always means
			// no part (Stock for hoods). Parsed parts must avoid IDs -1 to -13, or allParts.Add
			// throws on the duplicate key.
			cages.Add(new Part(-2, "None", PartType.Cage));
			bumpers.Add(new Part(-3, "None", PartType.Bumper));
			fenders.Add(new Part(-4, "None", PartType.Fender));
			boxes.Add(new Part(-5, "None", PartType.Box));
			hoods.Add(new Part(-6, "Stock", PartType.Hood));
			mirrors.Add(new Part(-7, "None", PartType.Mirror));
			lights.Add(new Part(-8, "None", PartType.Light));
			sliders.Add(new Part(-9, "None", PartType.Slider));
			racks.Add(new Part(-10, "None", PartType.Rack));
			gates.Add(new Part(-11, "None", PartType.Gate));
			shells.Add(new Part(-12, "None", PartType.Shell));
			exhausts.Add(new Part(-13, "None", PartType.Exhaust));

			// Add to the list of all parts.
			allParts.Add(beds[0].globalPartID, beds[0]);
			allParts.Add(cages[0].globalPartID, cages[0]);
			allParts.Add(bumpers[0].globalPartID, bumpers[0]);
			allParts.Add(fenders[0].globalPartID, fenders[0]);
			allParts.Add(boxes[0].globalPartID, boxes[0]);
			allParts.Add(hoods[0].globalPartID, hoods[0]);
			allParts.Add(mirrors[0].globalPartID, mirrors[0]);
			allParts.Add(lights[0].globalPartID, lights[0]);
			allParts.Add(sliders[0].globalPartID, sliders[0]);
			allParts.Add(racks[0].globalPartID, racks[0]);
			allParts.Add(gates[0].globalPartID, gates[0]);
			allParts.Add(shells[0].globalPartID, shells[0]);
			allParts.Add(exhausts[0].globalPartID, exhausts[0]);
			
			// Name format: <GlobalID>_<PartType>_<PartNum>_<Name>
			foreach (var part in upgradeParts) {
				// Only renderers tagged Part are treated as upgrade parts; the other renderers
				// under the parent are left untouched.
				if (part.CompareTag("Part")) {
					// Example: 12_Bumper_3_Steel_Front&5,6!9 splits into 12_Bumper_3_Steel_Front,
					// 5,6 and 9. The first segment yields ID 12, type Bumper, number 3 and the
					// name Steel Front. A non-numeric ID or number field makes int.Parse throw.
					string[] objName = part.name.Split(new char[]{'&', '!'});
					string[] divName = objName[0].Split(new char[]{'_'});
					
					int globalPartID = int.Parse(divName[0]);
					
					PartType type = (PartType)System.Enum.Parse(typeof(PartType), divName[1]);
					int partNum = int.Parse(divName[2]);
					string partName = string.Empty;
					// Fields after the third are joined back with spaces, so underscores inside
					// the name become spaces.
					for (int i = 3; i < divName.Length; i++) {
						partName += divName[i];
						
						if (i < divName.Length - 1) {
							partName += " ";
						}
					}
					int[] requireList = new int[0];
					// Require IDs always come from the segment right after the first separator,
					// and exclude IDs from the last segment. A name containing only ! gets no
					// require list.
					if (part.name.Contains("&")) {
						string[] requireStr = objName[1].Split(new char[]{','});
						requireList = new int[requireStr.Length];
						for (int i = 0; i < requireStr.Length; i++) {
							requireList[i] = int.Parse(requireStr[i]);
						}
					}
					
					int[] excludeList = new int[0];
					if (part.name.Contains("!")) {
						string[] excludeStr = objName[objName.Length - 1].Split(new char[]{','});
						excludeList = new int[excludeStr.Length];
						for (int i = 0; i < excludeStr.Length; i++) {
							excludeList[i] = int.Parse(excludeStr[i]);
						}
					}
					
					Part p = new Part(globalPartID, type, partNum, partName, part.gameObject, requireList, excludeList);
					
					// PartType.None has no case here, so a part of that type goes only into
					// allParts.
					switch(type) {
					case PartType.Bed:
						beds.Add(p);
						break;
					case PartType.Cage:
						cages.Add(p);
						break;
					case PartType.Bumper:
						bumpers.Add(p);
						break;
					case PartType.Fender:
						fenders.Add(p);
						break;
					case PartType.Box:
						boxes.Add(p);
						break;
					case PartType.Hood:
						hoods.Add(p);
						break;
					case PartType.Exhaust:
						exhausts.Add(p);
						break;
					case PartType.Mirror:
						mirrors.Add(p);
						break;
					case PartType.Light:
						lights.Add(p);
						break;
					case PartType.Slider:
						sliders.Add(p);
						break;
					case PartType.Rack:
						racks.Add(p);
						break;
					case PartType.Gate:
						gates.Add(p);
						break;
					case PartType.Shell:
						shells.Add(p);
						break;
					}
					allParts.Add(p.globalPartID, p);
					// Each parsed part starts hidden, so only the placeholders are visible until
					// SelectPart or LoadSetup changes that.
					part.gameObject.SetActive(false);
				}
			}
		}
		#endregion
		#region Save/Load
		/// <summary>
		/// Writes the ID of every part whose object is active, placeholders included, as
		/// comma-separated text in ascending ID order. For example, it writes -12,-1,12 when two
		/// placeholders and part 12 are active.
		/// </summary>
		public void SaveSetup() {
			StringBuilder sb = new StringBuilder();
			string outString = string.Empty;
			
			foreach (var kv in allParts) {
				if (kv.Value.partGameObject.activeSelf) {
					sb.Append(kv.Key);
					sb.Append(",");
				}
			}
			
			// remove last ,
			sb.Remove(sb.Length - 1, 1);
			
			outString = sb.ToString();
			Debug.Log("Save: " + outString);
			
			// The key is the truck object's name plus Setup, so trucks that share a name also
			// share one saved setup.
			PlayerPrefs.SetString(truckParent.name + "Setup", outString);
		}
		
		/// <summary>
		/// This only switches the stored parts on; it deactivates nothing, and the popups keep
		/// their current values.
		/// </summary>
		public void LoadSetup(List<UIPopupListAdvanced> list) {
			string inString = PlayerPrefs.GetString(truckParent.name + "Setup");
			Debug.Log("Load: " + inString);
			
			// A missing key reads as the empty string, so a truck that was never saved loads
			// nothing.
			if (string.IsNullOrEmpty(inString)) {
				return;
			}
			
			string[] seperate = inString.Split(new char[]{','});
			
			for (int i = 0; i < seperate.Length; i++) {
				// Each entry must parse as an int and be a key in allParts; otherwise Parse or the
				// indexer throws.
				int partID = int.Parse(seperate[i]);
				Debug.Log(allParts[partID].partGameObject.name);
				allParts[partID].partGameObject.SetActive(true);
			}
		}
		#endregion
	}
	
	public List<Truck> trucks = new List<Truck>();
	/// <summary>
	/// Holds 13 entries per truck in the order Start adds them, including null for types that have
	/// no real parts. SelectPart relies on this layout to find the truck a popup belongs to.
	/// </summary>
	public List<UIPopupListAdvanced> popupLists = new List<UIPopupListAdvanced>();

	
	void Start () {
		// Find all the trucks in the scene
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Car")) {
			trucks.Add(new Truck(go));
		}
		

		// Create the list of parts
		
		foreach (var truck in trucks) {
			popupLists.Add(SetupPopupList(truck.beds, PartType.Bed.ToString()));
			popupLists.Add(SetupPopupList(truck.bumpers, PartType.Bumper.ToString()));
			popupLists.Add(SetupPopupList(truck.cages, PartType.Cage.ToString()));
			popupLists.Add(SetupPopupList(truck.exhausts, PartType.Exhaust.ToString()));
			popupLists.Add(SetupPopupList(truck.fenders, PartType.Fender.ToString()));
			popupLists.Add(SetupPopupList(truck.hoods, PartType.Hood.ToString()));
			popupLists.Add(SetupPopupList(truck.lights, PartType.Light.ToString()));
			popupLists.Add(SetupPopupList(truck.mirrors, PartType.Mirror.ToString()));
			popupLists.Add(SetupPopupList(truck.boxes, PartType.Box.ToString()));
			popupLists.Add(SetupPopupList(truck.sliders, PartType.Slider.ToString()));
			popupLists.Add(SetupPopupList(truck.racks, PartType.Rack.ToString()));
			popupLists.Add(SetupPopupList(truck.gates, PartType.Gate.ToString()));
			popupLists.Add(SetupPopupList(truck.shells, PartType.Shell.ToString()));

			// Each truck adds its own SaveSetup to the same button, so one click saves every
			// truck.
			button.onClick.Add(new EventDelegate(truck.SaveSetup));
			truck.LoadSetup(popupLists);
		}	  
	}
	
	public UIPopupListAdvanced SetupPopupList(List<Truck.Part> partList, string name) {
		// A list that holds only its placeholder gets no popup, and the method returns null.
		if (partList.Count > 1) {
			GameObject go = Instantiate(listPrefab) as GameObject;
			go.transform.parent = uiGrid.transform;
			go.transform.localScale = Vector3.one;
			// The object name is set to the type name because SelectPart switches on it. The scale
			// is reset after reparenting under the grid.
			go.name = name;
			UILabel label = go.GetComponent<UILabel>();
			label.text = name;
			
			// Add to list
			UIPopupListAdvanced popUp = go.GetComponent<UIPopupListAdvanced>();
			popUp.onChange.Add(new EventDelegate(SelectPart));
			
			// Items are added in list order, so each item's index equals its part's index and item
			// 0 is the placeholder.
			foreach (Truck.Part p in partList) {
				popUp.items.Add(p.partName);
			}
			
			return popUp;
		}
		
		return null;
	}
	
	public void SelectPart() {
		// The popup's position in popupLists divided by 13 gives the truck. For example, the popup
		// at index 27 belongs to trucks[2], because 27 / 13 is 2 in integer division.
		Truck truck = trucks[popupLists.IndexOf((UIPopupListAdvanced)UIPopupList.current) / 13];
		
		// A popup name that matches no case leaves this empty list, so nothing is toggled.
		List<Truck.Part> parts = new List<Truck.Part>();
		switch(UIPopupList.current.name) {
		case "Bed":
			parts = truck.beds;
			break;
		case "Bumper":
			parts = truck.bumpers;
			break;
		case "Cage":
			parts = truck.cages;
			break;
		case "Exhaust":
			parts = truck.exhausts;
			break;
		case "Fender":
			parts = truck.fenders;
			break;
		case "Hood":
			parts = truck.hoods;
			break;
		case "Light":
			parts = truck.lights;
			break;
		case "Mirror":
			parts = truck.mirrors;
			break;
		case "Box":
			parts = truck.boxes;
			break;
		case "Slider":
			parts = truck.sliders;
			break;
		case "Rack":
			parts = truck.racks;
			break;
		case "Gate":
			parts = truck.gates;
			break;
		case "Shell":
			parts = truck.shells;
			break;
		}
		
		// The selection is found by its text, so when two parts share a name the first one is
		// chosen. An index of -1 leaves every part as it is.
		int selectedIndex = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
		
		if(selectedIndex >= 0) {
			// Only the chosen part is shown; every other part of that type, the placeholder
			// included, is hidden.
			for (int i = 0; i < parts.Count; i++) {
				if(selectedIndex == i) {
					parts[i].partGameObject.SetActive(true);
				} else {
					parts[i].partGameObject.SetActive(false);
				}
			}
			
		}
	}
}
