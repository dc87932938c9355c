/*
 * Awake wires every arrow and slider to TruckMainMaster with a step of -1 or +1 and a side. Type
 * arrows call it directly; lift and width arrows go through Lift and Width, which then call
 * ResetSuspensionGUI so an arrow at its limit hides. Slider changes are forwarded on every value
 * change, and suspension tuning is saved only when a drag ends. ResetSuspensionGUI reads
 * TruckMainMaster.Instance without a null check, so OnEnable calls it only when a truck is
 * selected.
 */
using UnityEngine;

// Suspension menu: type, lift and width arrows per side, spring and damper sliders.
public class SuspensionSelectionGUI : MonoBehaviour
{
	private static SuspensionSelectionGUI instance;
	public static SuspensionSelectionGUI Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<SuspensionSelectionGUI>();
			return instance;
		}
	}

	public UIButton frontTypeLeft, frontTypeRight, rearTypeLeft, rearTypeRight;
	public UIButton frontLiftDown, frontLiftUp, rearLiftDown, rearLiftUp;
	public UIButton frontWidthDown, frontWidthUp, rearWidthDown, rearWidthUp;
	public UISlider frontSpring, rearSpring, frontDamp, rearDamp;

	void Awake()
	{
		// Set here so Instance needs no scene search once this object has awoken.
		instance = this;
		// Type arrows do not refresh the lift and width arrows here.
		EventDelegate.Add(frontTypeLeft.onClick, delegate { TruckMainMaster.Instance.SuspensionSelect(-1, FrontOrRear.Front); });
		EventDelegate.Add(frontTypeRight.onClick, delegate { TruckMainMaster.Instance.SuspensionSelect(1, FrontOrRear.Front); });
		EventDelegate.Add(rearTypeLeft.onClick, delegate { TruckMainMaster.Instance.SuspensionSelect(-1, FrontOrRear.Rear); });
		EventDelegate.Add(rearTypeRight.onClick, delegate { TruckMainMaster.Instance.SuspensionSelect(1, FrontOrRear.Rear); });
		EventDelegate.Add(frontLiftDown.onClick, delegate { Lift(-1, FrontOrRear.Front); });
		EventDelegate.Add(frontLiftUp.onClick, delegate { Lift(1, FrontOrRear.Front); });
		EventDelegate.Add(rearLiftDown.onClick, delegate { Lift(-1, FrontOrRear.Rear); });
		EventDelegate.Add(rearLiftUp.onClick, delegate { Lift(1, FrontOrRear.Rear); });
		EventDelegate.Add(frontWidthDown.onClick, delegate { Width(-1, FrontOrRear.Front); });
		EventDelegate.Add(frontWidthUp.onClick, delegate { Width(1, FrontOrRear.Front); });
		EventDelegate.Add(rearWidthDown.onClick, delegate { Width(-1, FrontOrRear.Rear); });
		EventDelegate.Add(rearWidthUp.onClick, delegate { Width(1, FrontOrRear.Rear); });

		// onChange runs whenever the clamped value actually changes, including when SetSliders or
		// SetSlidersTo50 assign it, so code-set values also reach TruckMainMaster.
		EventDelegate.Add(frontSpring.onChange, delegate { TruckMainMaster.Instance.SuspensionSpring(frontSpring.value, FrontOrRear.Front); });
		EventDelegate.Add(rearSpring.onChange, delegate { TruckMainMaster.Instance.SuspensionSpring(rearSpring.value, FrontOrRear.Rear); });
		EventDelegate.Add(frontDamp.onChange, delegate { TruckMainMaster.Instance.SuspensionDamp(frontDamp.value, FrontOrRear.Front); });
		EventDelegate.Add(rearDamp.onChange, delegate { TruckMainMaster.Instance.SuspensionDamp(rearDamp.value, FrontOrRear.Rear); });
		// Saving runs once per released drag, not on each value step; values set from code are not
		// saved by these handlers.
		frontSpring.onDragFinished += SaveManager.SaveSuspensionTuning;
		rearSpring.onDragFinished += SaveManager.SaveSuspensionTuning;
		frontDamp.onDragFinished += SaveManager.SaveSuspensionTuning;
		rearDamp.onDragFinished += SaveManager.SaveSuspensionTuning;
	}

	// Opening the menu shows the arrows for the loaded truck, as the cart or a reload may have changed it.
	void OnEnable()
	{
		if (TruckMainMaster.Instance != null && TruckMainMaster.Instance.selectedTruck != null) ResetSuspensionGUI();
	}

	void Lift(int increment, FrontOrRear side)
	{
		TruckMainMaster.Instance.SuspensionLift(increment, side);
		// Refreshing after each step hides an arrow as soon as its limit is reached, e.g. raising
		// the front lift to its last value hides frontLiftUp.
		ResetSuspensionGUI();
	}

	void Width(int increment, FrontOrRear side)
	{
		TruckMainMaster.Instance.SuspensionWidth(increment, side);
		ResetSuspensionGUI();
	}

	// Shows only the arrows that can still step.
	public void ResetSuspensionGUI()
	{
		TruckMainMaster truck = TruckMainMaster.Instance;
		// Each arrow stays active only while its side is not at that bound.
		NGUITools.SetActive(frontLiftDown.gameObject, !truck.SuspensionLiftAtBeginning(FrontOrRear.Front));
		NGUITools.SetActive(frontLiftUp.gameObject, !truck.SuspensionLiftAtEnd(FrontOrRear.Front));
		NGUITools.SetActive(rearLiftDown.gameObject, !truck.SuspensionLiftAtBeginning(FrontOrRear.Rear));
		NGUITools.SetActive(rearLiftUp.gameObject, !truck.SuspensionLiftAtEnd(FrontOrRear.Rear));
		NGUITools.SetActive(frontWidthDown.gameObject, !truck.SuspensionWidthAtBeginning(FrontOrRear.Front));
		NGUITools.SetActive(frontWidthUp.gameObject, !truck.SuspensionWidthAtEnd(FrontOrRear.Front));
		NGUITools.SetActive(rearWidthDown.gameObject, !truck.SuspensionWidthAtBeginning(FrontOrRear.Rear));
		NGUITools.SetActive(rearWidthUp.gameObject, !truck.SuspensionWidthAtEnd(FrontOrRear.Rear));
	}

	public void SetSliders(CurrentSuspensionTuning tuning)
	{
		// The slider clamps each value to 0..1 before storing it.
		frontSpring.value = tuning.frontSuspSpringAmount;
		rearSpring.value = tuning.rearSuspSpringAmount;
		frontDamp.value = tuning.frontSuspDampAmount;
		rearDamp.value = tuning.rearSuspDampAmount;
	}

	public void SetSlidersTo50()
	{
		// Sets all four to 0.5; only sliders not already at 0.5 fire their onChange and pass 0.5
		// on to TruckMainMaster.
		frontSpring.value = rearSpring.value = frontDamp.value = rearDamp.value = 0.5f;
	}

	// Re-seats both suspensions at their lift so the truck settles again.
	public void Drop()
	{
		TruckMainMaster.Instance.SuspensionLift(0, FrontOrRear.Front, true);
		TruckMainMaster.Instance.SuspensionLift(0, FrontOrRear.Rear, true);
	}
}
