using UnityEngine;

// Starts the garage: sets up the saved truck through TruckMainMaster.
public class TruckSelectionGUI : MonoBehaviour
{
	private static TruckSelectionGUI instance;
	public static TruckSelectionGUI Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<TruckSelectionGUI>();
			return instance;
		}
	}

	void Start()
	{
		LoadTruck();
	}

	public void LoadTruck()
	{
		TruckMainMaster.Instance.SetupTruckConnections(GameObject.Find(SaveManager.GetCurrentTruck()));
	}
}
