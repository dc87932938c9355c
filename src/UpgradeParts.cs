/*
 * Loads part definitions from a JSON resource, wraps every scene object tagged Car in a Truck, and
 * builds one drop-down for each part type that offers a choice. Each Truck finds its JSON entry by
 * GameObject name. It collects child meshes tagged Part, keyed by the number before the first
 * underscore, hides them, and files them into per-type lists that start with a placeholder entry.
 * One shared button saves every truck's active part ids to PlayerPrefs. Half a second after start,
 * each truck reloads its saved ids and shows those parts again.
 */
using LitJson;
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeParts : MonoBehaviour
{
	/// <summary>
	/// Parent for the created drop-downs; each new list is moved under it with unit local scale.
	/// </summary>
	[SerializeField]
	public GameObject uiGrid;
	
	/// <summary>
	/// Must carry both a UILabel and a UIPopupListAdvanced on its root, since CreatePopupList reads
	/// both from the instance.
	/// </summary>
	public GameObject listPrefab;

	/// <summary>
	/// Every truck's SaveSetup is added to this button's click handlers, so one click saves all
	/// trucks.
	/// </summary>
	public UIButton button;
	
	public Trucks trucksFromJson;
	
	/// <summary>
	/// One entry per object tagged Car, in the order FindGameObjectsWithTag returned them.
	/// </summary>
	public List<Truck> trucks = new List<Truck>();

	/// <summary>
	/// Gets thirteen slots per truck, in the order Start creates them, with null where a type had
	/// too few choices.
	/// </summary>
	public List<UIPopupListAdvanced> popupLists = new List<UIPopupListAdvanced>();

	/// <summary>
	/// Enum names become the drop-down GameObject names, and SelectPart matches those names as
	/// strings.
	/// </summary>
	public enum PartType 
	{
		None,
		Bed,
		Cage,
		Bumper,
		Fender,
		Box,
		Hood,
		Light,	
		Exhaust,
		Mirror,
		Slider,
		Rack,
		Gate,
		Shell
	}
	
	void Start() 
	{
		// Loads the Resources asset named Trucks1; if it is missing, the as cast yields null and
		// reading text throws.
		TextAsset partsJson = Resources.Load("Trucks1") as TextAsset;

		trucksFromJson = JsonMapper.ToObject<Trucks>(partsJson.text);

		//find all cars in scene
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("Car"))
		{
			trucks.Add(new Truck(go,trucksFromJson));
		}

		foreach(Truck truck in trucks)
		{
			popupLists.Add(CreatePopupList(truck.beds,PartType.Bed.ToString()));
			popupLists.Add(CreatePopupList(truck.bumpers,PartType.Bumper.ToString()));
			popupLists.Add(CreatePopupList(truck.cages,PartType.Cage.ToString()));
			popupLists.Add(CreatePopupList(truck.exhausts,PartType.Exhaust.ToString()));
			popupLists.Add(CreatePopupList(truck.fenders,PartType.Fender.ToString()));
			popupLists.Add(CreatePopupList(truck.hoods,PartType.Hood.ToString()));
			popupLists.Add(CreatePopupList(truck.lights,PartType.Light.ToString()));
			popupLists.Add(CreatePopupList(truck.mirrors,PartType.Mirror.ToString()));
			popupLists.Add(CreatePopupList(truck.boxes,PartType.Box.ToString()));
			popupLists.Add(CreatePopupList(truck.sliders,PartType.Slider.ToString()));
			popupLists.Add(CreatePopupList(truck.racks,PartType.Rack.ToString()));
			popupLists.Add(CreatePopupList(truck.gates,PartType.Gate.ToString()));
			popupLists.Add(CreatePopupList(truck.shells,PartType.Shell.ToString()));

			button.onClick.Add(new EventDelegate(truck.SaveSetup));
			// Each truck restores its saved setup 0.5 seconds later, in a coroutine running on
			// this component.
			StartCoroutine(DelayTruckSetup(truck));
		}
	}

	IEnumerator DelayTruckSetup(Truck truck)
	{
		yield return new WaitForSeconds(.5f);
		truck.LoadSetup(popupLists);
	}
	
	/// <summary>
	/// Returns null when the list holds only its placeholder, so a type with no real parts gets no
	/// drop-down. Items are added in list order, so item index i names partList[i], and index 0 is
	/// the None or Stock entry.
	/// </summary>
	public UIPopupListAdvanced CreatePopupList(List<Truck.Part> partList, string name)
	{
		if(partList.Count > 1)
		{
			GameObject list = Instantiate(listPrefab) as GameObject;
			list.transform.parent = uiGrid.transform;
			list.transform.localScale = Vector3.one;
			list.name = name;
			UILabel buttonLabel = list.GetComponent<UILabel>();
			buttonLabel.text = name;
			UIPopupListAdvanced popList = list.GetComponent<UIPopupListAdvanced>();
			// All lists share one handler, which finds the list that changed through
			// UIPopupList.current.
			popList.onChange.Add(new EventDelegate(SelectPart));
		
			foreach(Truck.Part part in partList)
			{			
				popList.items.Add(part.partName);
			}
			
			return popList;
		}
		else
			return null;
	}
	
	/// <summary>
	/// Maps the changed list's GameObject name to a part list, then looks up the chosen item's
	/// index in that list's items. Because items were added in part-list order, that index picks
	/// the Part. A name outside the switch leaves partsList empty, so the loop does nothing.
	/// </summary>
	public void SelectPart()
	{
		Truck truck = trucks[popupLists.IndexOf((UIPopupListAdvanced)UIPopupList.current) / 13];
	
		List<Truck.Part> partsList = new List<Truck.Part>();
			
		switch(UIPopupList.current.name)
		{
			case "Bed":
				partsList = truck.beds;
				break;
			case "Bumper":
				partsList = truck.bumpers;
				break;
			case "Cage":
				partsList = truck.cages;
				break;
			case "Exhaust":
				partsList = truck.exhausts;
				break;
			case "Fender":
				partsList = truck.fenders;
				break;
			case "Hood":
				partsList = truck.hoods;
				break;
			case "Light":
				partsList = truck.lights;
				break;
			case "Mirror":
				partsList = truck.mirrors;
				break;
			case "Box":
				partsList = truck.boxes;
				break;
			case "Slider":
				partsList =  truck.sliders;
				break;
			case "Rack":
				partsList = truck.racks;
				break;
			case "Gate":
				partsList = truck.gates;
				break;
			case "Shell":
				partsList = truck.shells;
				break;
		}
	
		// IndexOf returns -1 when the current value is not among the items, and the check below
		// skips that case.
		int selectedIndex = UIPopupList.current.items.IndexOf(UIPopupList.current.value);
			
		if(selectedIndex >= 0)
		{
			for(int i = 0 ; i < partsList.Count ; i++)
			{				
				Truck.Part part = partsList[i];
				
				int activePartCount = truck.activePartsList.Count;
				
				//if selected index, make part visible
				if(selectedIndex == i)
				{				
					bool isExcluded = false;
					for(int j = 0 ; j < activePartCount ; j ++)
					{
						for(int k = 0 ; part.excludeList != null && k < part.excludeList.Length ; k++)
						{
							if(truck.activePartsList[j] == part.excludeList[k])
							{
								isExcluded = true;
								break;
								
							}
						}
					}
					if(!isExcluded)
					{
							for(int j = 0 ; j < partsList.Count ; j++)
							{
								partsList[j].partGameObject.SetActive(false);
								truck.activePartsList.Remove(partsList[j].globalPartID);
							}
							part.partGameObject.SetActive(true);
							truck.activePartsList.Add(part.globalPartID);					
					}
				}
			}	
		}
	}
	
	/// <summary>
	/// Root of the JSON document; LitJson fills the trucks array by field name.
	/// </summary>
	public class Trucks
	{
		public TruckBase[] trucks;
	}

	public class TruckBase
	{
		public string truckName;
		/// <summary>
		/// This truck's part definitions, searched by globalPartID when meshes are matched to
		/// parts.
		/// </summary>
		public PartBase[] parts;
		
		public class PartBase
		{
			/// <summary>
			/// The same number starts the part mesh's name, keys allParts and appears in saved
			/// setup strings.
			/// </summary>
			public int globalPartID;
			public PartType partType;
			public int partNumber;
			public string partName;
			public int[] requireList;
			public int[] requireEitherList;
			public int[] excludeList;
		}
	}
	
	public class Truck : TruckBase
	{
		private GameObject truckParent;
		private GameObject upgradePartsParent;
		private Trucks trucks;
		public List<Part> beds;
		public List<Part> cages;
		public List<Part> bumpers;
		public List<Part> fenders;
		public List<Part> boxes;
		public List<Part> hoods;
		public List<Part> exhausts;
		public List<Part> mirrors;
		public List<Part> lights;
		public List<Part> sliders;
		public List<Part> racks;
		public List<Part> gates;
		public List<Part> shells;
		/// <summary>
		/// Every part of this truck keyed by id, placeholders included. Adding an id twice throws.
		/// Ascending key order makes saved strings list ids from lowest to highest.
		/// </summary>
		public SortedDictionary<int, Part> allParts = new SortedDictionary<int, Part>();
		/// <summary>
		/// LoadSetup appends each restored id here.
		/// </summary>
		public List<int> activePartsList = new List<int>();
		/// <summary>
		/// All mesh renderers under the CombineMeshes object, tagged or not; only those tagged Part
		/// become parts.
		/// </summary>
		private List<MeshRenderer> upgradeParts = new List<MeshRenderer>();
		
		public Truck(GameObject go, Trucks trucks)
		{
			this.trucks = trucks;
		
			beds = new List<Part>();
			cages = new List<Part>();
			bumpers = new List<Part>();
			fenders = new List<Part>();
			boxes = new List<Part>();
			hoods = new List<Part>(); 
			exhausts = new List<Part>();
			mirrors = new List<Part>();
			lights = new List<Part>();
			sliders = new List<Part>();
			racks = new List<Part>();
			gates = new List<Part>();
			shells = new List<Part>();
					
			truckName = go.name;
			
			// Matches the exact GameObject name; with no match, parts stays null and SetParts
			// throws when it reads parts.Length.
			for(int i = 0 ; i < trucks.trucks.Length ; i++)
			{		
				if(trucks.trucks[i].truckName.Equals(truckName))
				{
					parts = trucks.trucks[i].parts;
					break;
				}
			}

			truckParent = go;			
			// Needs a CombineMeshes component on this object or a child, and that component's
			// GameObject is the root searched for part meshes.
			upgradePartsParent = truckParent.GetComponentInChildren<CombineMeshes>().gameObject;
			SetParts();
		}
		
		void SetParts()
		{		
			upgradeParts.AddRange(upgradePartsParent.GetComponentsInChildren<MeshRenderer>());
			
			// Placeholders sit at index 0 of each list with ids -1 to -13, lining up with
			// drop-down item 0.
			beds.Add(new Part(-1,"None",PartType.Bed));
			cages.Add(new Part(-2,"None",PartType.Cage));
			bumpers.Add(new Part(-3,"None",PartType.Bumper));
			fenders.Add(new Part(-4,"None",PartType.Fender));
			boxes.Add(new Part(-5,"None",PartType.Box));
			hoods.Add(new Part(-6,"Stock",PartType.Hood));
			mirrors.Add(new Part(-7,"None",PartType.Mirror));
			lights.Add(new Part(-8,"None",PartType.Light));
			sliders.Add(new Part(-9,"None",PartType.Slider));
			racks.Add(new Part(-10,"None",PartType.Rack));
			gates.Add(new Part(-11,"None",PartType.Gate));
			shells.Add(new Part(-12,"None",PartType.Shell));
			exhausts.Add(new Part(-13,"None",PartType.Exhaust));

			allParts.Add(beds[0].globalPartID,beds[0]);
			allParts.Add(cages[0].globalPartID,cages[0]);
			allParts.Add(bumpers[0].globalPartID,bumpers[0]);
			allParts.Add(fenders[0].globalPartID,fenders[0]);
			allParts.Add(boxes[0].globalPartID,boxes[0]);
			allParts.Add(hoods[0].globalPartID,hoods[0]);
			allParts.Add(mirrors[0].globalPartID,mirrors[0]);
			allParts.Add(lights[0].globalPartID,lights[0]);
			allParts.Add(sliders[0].globalPartID,sliders[0]);
			allParts.Add(racks[0].globalPartID,racks[0]);
			allParts.Add(gates[0].globalPartID,gates[0]);
			allParts.Add(shells[0].globalPartID,shells[0]);
			allParts.Add(exhausts[0].globalPartID,exhausts[0]);
					
			foreach(MeshRenderer meshRenderer in upgradeParts)
			{
				
				if(meshRenderer.CompareTag("Part"))
				{
					// A mesh named 12_Bumper yields id 12; a name that does not start with an
					// integer makes int.Parse throw.
					string[] split = meshRenderer.name.Split('_');
					
					int id = int.Parse(split[0]);
										
					// Stays null if no definition has this id, and reading its fields below then
					// throws.
					Truck.PartBase partBase = null;
					
					for(int i = 0 ; i < parts.Length ; i++)
					{
						if(parts[i].globalPartID == id)
						{
							partBase = parts[i];
							break;
						}
					}
					
					Truck.Part part = new Truck.Part(id,partBase.partType,partBase.partNumber,partBase.partName,meshRenderer.gameObject,
						partBase.requireList,partBase.requireEitherList,partBase.excludeList);
					
					switch(partBase.partType)
					{
						case PartType.Bed:
							beds.Add(part);
							break;
						case PartType.Cage:
							cages.Add(part);
							break;
						case PartType.Bumper:
							bumpers.Add(part);
							break;
						case PartType.Fender:
							fenders.Add(part);
							break;
						case PartType.Box:
							boxes.Add(part);
							break;
						case PartType.Hood:
							hoods.Add(part);
							break;
						case PartType.Exhaust:
							exhausts.Add(part);
							break;
						case PartType.Mirror:
							mirrors.Add(part);
							break;
						case PartType.Light:
							lights.Add(part);
							break;
						case PartType.Slider:
							sliders.Add(part);
							break;
						case PartType.Rack:
							racks.Add(part);
							break;
						case PartType.Gate:
							gates.Add(part);
							break;
						case PartType.Shell:
							shells.Add(part);
							break;
					}
					
					allParts.Add(part.globalPartID,part);
					
					// Real parts start hidden; only LoadSetup or a selection shows them again.
					meshRenderer.gameObject.SetActive(false);
				}
			}			
		}
		
		/// <summary>
		/// Writes the ids of parts whose GameObjects are active as a comma list, stored under the
		/// truck's name plus Setup. Placeholder objects are created active, so their negative ids
		/// are saved too. For example, active parts -12, -1 and 7 save as -12,-1,7 because allParts
		/// iterates in ascending order.
		/// </summary>
		public void SaveSetup()
		{
			StringBuilder sb = new StringBuilder();
			string setup = string.Empty;
			
			foreach(KeyValuePair<int,Part> kvp in allParts)
			{
				if(kvp.Value.partGameObject.activeSelf)
				{					
					sb.Append(kvp.Key);
					sb.Append(",");
				}
			}
			
			// Removes the comma left after the last id.
			sb.Remove(sb.Length -1, 1);			
			
			setup = sb.ToString();
			
			PlayerPrefs.SetString(truckParent.name + "Setup",setup);		
		}
		
		/// <summary>
		/// Splits the string saved by SaveSetup on commas, then shows each listed part and records
		/// it as active. An entry that fails to parse, or whose id is not in allParts, is logged
		/// and skipped while the rest still load.
		/// </summary>
		public void LoadSetup(List<UIPopupListAdvanced> list)
		{
			
			string setup = PlayerPrefs.GetString(truckParent.name + "Setup");
			
			string[] idArray = setup.Split(',');		
			
			for(int i = 0; i < idArray.Length; i++)
			{
				try
				{		
					int id = int.Parse(idArray[i]);
					allParts[id].partGameObject.SetActive(true);
					activePartsList.Add(id);
				}
				catch
				{
					Debug.Log("bad load setup string format");				
				}
			} 		
		}
		
		public class Part : PartBase
		{
			public GameObject partGameObject;
			
			/// <summary>
			/// Builds a placeholder with no requirement lists and a new empty GameObject named
			/// after the type, which Unity creates active.
			/// </summary>
			public Part(int globalID, string noneName, PartType partType)
			{
				this.globalPartID = globalID;
				this.partType = partType;
				this.partNumber = -1;
				this.partName = noneName;
				this.partGameObject = new GameObject(partType.ToString()+" None");
			}
			
			public Part(int globalPartID, PartType partType, int partNumber, string partName, GameObject partGameObject, 
				int[] requireList, int[] requireEitherList, int[] excludeList) 
			{
				this.globalPartID = globalPartID;
				this.partType = partType;
				this.partNumber = partNumber;
				this.partName = partName;
				this.partGameObject = partGameObject;				
				this.requireList = requireList;
				this.requireEitherList = requireEitherList;
				this.excludeList = excludeList;			
			}
		}
	}
}
