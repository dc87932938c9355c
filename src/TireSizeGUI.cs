/*
 * Awake wires the size arrows to TruckMainMaster with a step of -1 or +1, each followed by
 * SetArrows so arrows at a limit hide. Rim and tire style arrows only step the selection.
 * TireHeightUp and WheelSizeDown are public and take an isFromSave flag that the buttons pass as
 * false; the other size steps pass none. OnEnable refreshes the arrows only when a truck is
 * selected, since SetArrows reads TruckMainMaster.Instance unchecked.
 */
using UnityEngine;

// Tires menu: width, height and rim size arrows, rim and tire style arrows.
public class TireSizeGUI : MonoBehaviour
{
	private static TireSizeGUI instance;
	public static TireSizeGUI Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<TireSizeGUI>();
			return instance;
		}
	}

	public UIButton widthDown, widthUp, heightDown, heightUp, wheelSizeDown, wheelSizeUp;
	public UIButton wheelLeft, wheelRight, tireLeft, tireRight;

	void Awake()
	{
		// Set here so Instance needs no scene search once this object has awoken.
		instance = this;
		EventDelegate.Add(widthDown.onClick, delegate { TruckMainMaster.Instance.TireWidth(-1); SetArrows(); });
		EventDelegate.Add(widthUp.onClick, delegate { TruckMainMaster.Instance.TireWidth(1); SetArrows(); });
		EventDelegate.Add(heightDown.onClick, delegate { TruckMainMaster.Instance.TireHeight(-1); SetArrows(); });
		EventDelegate.Add(heightUp.onClick, delegate { TireHeightUp(false); });
		EventDelegate.Add(wheelSizeDown.onClick, delegate { WheelSizeDown(false); });
		EventDelegate.Add(wheelSizeUp.onClick, delegate { TruckMainMaster.Instance.WheelSize(1); SetArrows(); });
		// Style arrows do not call SetArrows, so size arrows keep their state.
		EventDelegate.Add(wheelLeft.onClick, delegate { TruckMainMaster.Instance.WheelSelect(-1); });
		EventDelegate.Add(wheelRight.onClick, delegate { TruckMainMaster.Instance.WheelSelect(1); });
		EventDelegate.Add(tireLeft.onClick, delegate { TruckMainMaster.Instance.TireSelect(-1); });
		EventDelegate.Add(tireRight.onClick, delegate { TruckMainMaster.Instance.TireSelect(1); });
	}

	// Opening the menu shows the arrows for the loaded truck, as the cart or a reload may have changed it.
	void OnEnable()
	{
		if (TruckMainMaster.Instance != null && TruckMainMaster.Instance.selectedTruck != null) SetArrows();
	}

	public void TireHeightUp(bool isFromSave)
	{
		TruckMainMaster.Instance.TireHeight(1, isFromSave);
		SetArrows();
	}

	public void WheelSizeDown(bool isFromSave)
	{
		TruckMainMaster.Instance.WheelSize(-1, isFromSave);
		SetArrows();
	}

	// Shows only the size arrows that can still step.
	void SetArrows()
	{
		TruckMainMaster truck = TruckMainMaster.Instance;
		// Each arrow stays active only while its size is not at that bound, e.g. at the smallest
		// width widthDown is hidden.
		NGUITools.SetActive(widthDown.gameObject, !truck.TireWidthAtBeginning());
		NGUITools.SetActive(widthUp.gameObject, !truck.TireWidthAtEnd());
		NGUITools.SetActive(heightDown.gameObject, !truck.TireHeightAtBeginning());
		NGUITools.SetActive(heightUp.gameObject, !truck.TireHeightAtEnd());
		NGUITools.SetActive(wheelSizeDown.gameObject, !truck.WheelSizeAtBeginning());
		NGUITools.SetActive(wheelSizeUp.gameObject, !truck.WheelSizeAtEnd());
	}
}
