// The garage jobs, each started as the game starts them (the garage's own start, taps, slider
// changes), and the rules they rest on: unlock strings, cart totals, tire/rim consistency, bad saves.
using System;
using System.Globalization;
using System.Linq;
using Managers;
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
	/// <summary>
	/// Inch sizes are multiplied by this factor before they are compared with wheel and joint
	/// values, so 12.5f * Inch is the loaded tire width and 31 * Inch / 2f is a radius taken from a
	/// 31-inch diameter.
	/// </summary>
	const float Inch = 0.0253f;

	// The garage scene built and started: TruckSelectionGUI loads the saved truck on the first frame.
	static GarageScene Open()
	{
		var g = new GarageScene();
		g.Run();
		return g;
	}


	/// <summary>
	/// Each tap sends OnClick the given number of times, then runs three frames of 0.02 s so that
	/// the results a menu applies in later frames, such as cart totals and labels, are in place
	/// before the test asserts.
	/// </summary>
	static void Tap(Component button, int times = 1)
	{
		for (int i = 0; i < times; i++) button.gameObject.SendMessage("OnClick");
		Engine.RunFrames(3, 0.02f);
	}

	// The player leaves a menu and opens it again.
	static void Reopen(Component menu)
	{
		menu.gameObject.SetActive(false);
		menu.gameObject.SetActive(true);
	}

	/// <summary>
	/// Values under these keys are stored encrypted, which is why they go through SimplerAES here.
	/// XJaySetup is read raw with PlayerPrefs.GetString further down.
	/// </summary>
	static string Saved(string key)
	{
		return new SimplerAES().Decrypt(PlayerPrefs.GetString(key));
	}

	/// <summary>
	/// The "_" after the number means that "1" does not match "12_Hood...". First throws if no
	/// child matches, which fails the test.
	/// </summary>
	static GameObject Part(GarageScene g, string number)
	{
		return g.bodyParts.transform.Cast<Transform>().First(t => t.name.StartsWith(number + "_")).gameObject;
	}

	/// <summary>
	/// Returns the first two characters of each active child's name, in child order. A one-digit
	/// part such as "1_Tow_Hook" therefore shows as "1_".
	/// </summary>
	static string ActiveParts(GarageScene g)
	{
		return string.Join(",", g.bodyParts.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name.Substring(0, 2)));
	}

	/// <summary>
	/// The object stays inactive while the component is added and filled in, so Unity runs Awake
	/// and OnEnable only on activation, after `set` has assigned the fields. Start runs on the next
	/// frame, which is why callers run a frame afterwards.
	/// </summary>
	static T AddTool<T>(string name, Action<T> set) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		T tool = go.AddComponent<T>();
		set(tool);
		go.SetActive(true);
		return tool;
	}

	/// <summary>
	/// Each list item instantiated by the part tools needs a label, a popup list and a button.
	/// </summary>
	static GameObject ListPrefab()
	{
		var prefab = new GameObject("ListPrefab");
		prefab.AddComponent<UILabel>();
		prefab.AddComponent<UIPopupListAdvanced>();
		prefab.AddComponent<UIButton>();
		return prefab;
	}

	// The part drop-down tools, added to the running scene as a setup scene would hold them.
	static UpgradeParts NewUpgradeParts(GameObject prefab)
	{
		return AddTool<UpgradeParts>("UpgradeParts", u => { u.uiGrid = new GameObject("Grid"); u.listPrefab = prefab; u.button = new GameObject("Save").AddComponent<UIButton>(); });
	}

	static UpgradePartsOLD NewUpgradePartsOLD(GameObject prefab)
	{
		return AddTool<UpgradePartsOLD>("UpgradePartsOLD", u => { u.uiGrid = new GameObject("Grid"); u.listPrefab = prefab; u.button = new GameObject("Save").AddComponent<UIButton>(); });
	}

	/// <summary>
	/// Checks that opening the garage alone loads the truck from its data, applies the defaults,
	/// and creates and saves a fresh unlock set.
	/// </summary>
	[Fact]
	public void LoadingTheTruckAppliesDataDefaultsAndCreatesUnlocks()
	{
		GarageScene g = Open();
		Assert.Empty(Engine.Exceptions);
		TruckMainMaster m = g.master;
		Assert.Equal(9, m.categories.Count);
		// The first Mirror group holds a null slot, which stands for showing no mirror.
		Assert.Null(m.categories["Mirror"].groups[0].parts[0]);
		// A group can hold several parts that are shown together. Body group 1 holds parts 27 and
		// 28.
		Assert.Equal(new[] { Part(g, "27"), Part(g, "28") }, m.categories["Body"].groups[1].parts);
		Assert.Equal(2200, m.upgradePrices.GetBodyPartPrice("25"));
		Assert.Equal(12.5f * Inch, g.wheels[0].width, 5);
		Assert.Equal(31 * Inch / 2f, g.wheels[3].radius, 5);
		Assert.Equal(17 * Inch / 2f, g.wheels[1].rimRadius, 5);
		Assert.True(g.frontSuspensions[0].gameObject.activeSelf);
		Assert.False(g.frontSuspensions[1].gameObject.activeSelf);
		// The front suspension option string read back from the loaded truck.
		Assert.Equal("0,0,2,2,0,0", m.GetSuspensionOption(true));
		Assert.Equal(150f, g.drivetrain.maxPower);
		Assert.Equal(1000f, g.axles.frontAxle.brakeFrictionTorque);
		Assert.Equal(g.slave.colors.body, g.bodyMat.GetProceduralColor("Color_1"));
		Assert.Equal(g.slave.colors.spoke, g.wheelMat.GetProceduralColor("Spoke_Color"));
		// On first load, the list of active parts is written to the save.
		Assert.Equal("11,13,15,17,19,24,26", Saved("XJayCurrentParts"));
		Assert.Equal(14, g.menuCameras.views.Count);
		// The label shows the power level over a maximum of 30. The loaded truck is at level 1.
		Assert.Equal("1/30", g.powertrainGUI.powerLabel.text);
		PurchaseManager.UpgradeUnlocks unlocks = PurchaseManager.upgradeUnlocks;
		Assert.Equal(17, unlocks.parts.Count);
		// The fresh unlocks mark the loaded tire width index 1 and front type 0 as owned, and the
		// ones above them as not owned.
		Assert.True(unlocks.tireWidth[1] && !unlocks.tireWidth[2] && unlocks.suspensionFrontType[0] && !unlocks.suspensionFrontType[1]);
		Assert.Equal(unlocks.GetSaveString(), SaveManager.LoadUpgradeUnlocks("XJay"));
	}

	[Fact]
	public void PowertrainButtonsChangeTheDrivetrainAndTheCart()
	{
		GarageScene g = Open();
		PowertrainSelectorGUI p = g.powertrainGUI;
		Tap(p.powerUp);
		// One step up raises maxPower from 150 to 170, and the label moves to level 2.
		Assert.Equal(170f, g.drivetrain.maxPower);
		Assert.Equal("2/30", p.powerLabel.text);
		Assert.Equal(450, MoneyManager.GetPowertrainUpgradeCosts()[1]); // the patch's pricing: 2000 × curve(2/30) × 1.5 + 250
		Assert.Equal(450, PurchaseManager.shoppingCart.powertrainCost);
		Tap(p.tractionUp);
		// At traction level 2, the forward grip factor is 1 + 2/30. The rear wheel's sideways
		// factor is further scaled by 0.875.
		Assert.Equal(1f + 2f / 30f, g.wheels[0].forwardGripFactor, 4);
		Assert.Equal((1f + 2f / 30f) * 0.875f, g.wheels[3].sidewaysGripFactor, 4);
		Tap(p.brakesUp);
		Assert.Equal(1200f, g.axles.rearAxle.brakeFrictionTorque, 3);
		// The cart holds all three powertrain items: power 450, traction 450 and brakes 225.
		Assert.Equal(450 + 450 + 225, PurchaseManager.shoppingCart.powertrainCost);
		Tap(p.powerDown);
		Assert.Equal("1/30", p.powerLabel.text);
		// Stepping back to level 1 drops the power item from the cart, 1125 − 450 = 675. The power
		// is only checked to be below 170.
		Assert.True(g.drivetrain.maxPower < 170f);
		Assert.Equal(675, PurchaseManager.shoppingCart.powertrainCost);
		Assert.Equal("675", g.cart.powertrainCost.text);
		// A second step down at level 1 leaves the label unchanged, so the level does not go below
		// 1.
		Tap(p.powerDown);
		Assert.Equal("1/30", p.powerLabel.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TireAndRimButtonsChangeWheelsMaterialAndCart()
	{
		GarageScene g = Open();
		TireSizeGUI t = g.tireGUI;
		g.slave.wheels[0].wheelBone = null; // a wheel with a tire bone only, and one with a wheel bone only
		g.slave.wheels[1].tireBone = null;
		Tap(t.widthUp);
		// Every wheel takes the new width, whichever bones it has, and the skidmark width follows
		// it.
		Assert.All(g.wheels, w => Assert.Equal(13.5f * Inch, w.width, 5));
		Assert.Equal(13.5f * Inch, UnityEngine.Object.FindObjectOfType<Skidmarks>().MARK_WIDTH, 5);
		// At 13.5 inches the width-up button is hidden, because no wider option is left.
		Assert.False(t.widthUp.gameObject.activeSelf);
		Tap(t.wheelSizeUp);
		// One rim step goes from 17 to 20 inches.
		Assert.All(g.wheels, w => Assert.Equal(20 * Inch / 2f, w.rimRadius, 5));
		Tap(t.wheelRight);
		Assert.Equal(1, g.wheelMat.GetProceduralEnum("Wheels"));
		Tap(t.tireLeft);
		Assert.Equal(2, g.wheelMat.GetProceduralEnum("Tires"));
		// The total of the tire items the cart holds after the four taps above, which is also
		// shown formatted with group separators.
		int tires = 1000 * 2 + 500 * 2 + 500 + 500;
		Assert.Equal(tires, PurchaseManager.shoppingCart.tiresCost);
		Assert.Equal(tires.ToString("N0"), g.cart.tiresCost.text);
		// Three more taps to the right wrap the wheel style from 1 back to 0, and the 500 style
		// item leaves the cart.
		Tap(t.wheelRight, 3);
		Assert.Equal(0, g.wheelMat.GetProceduralEnum("Wheels"));
		Assert.Equal(tires - 500, PurchaseManager.shoppingCart.tiresCost); // the owned style is free
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SuspensionButtonsAndSlidersMoveJointsAndWheels()
	{
		GarageScene g = Open();
		SuspensionSelectionGUI s = g.suspensionGUI;
		// Reopening makes the menu rebuild its button states before they are checked.
		Reopen(s);
		Assert.False(s.frontWidthDown.gameObject.activeSelf); // the loaded truck sits at the narrowest width
		Tap(s.frontTypeRight);
		SuspensionModel ifs = g.frontSuspensions[1];
		Assert.True(ifs.gameObject.activeSelf && ifs.model.activeSelf);
		Assert.False(g.frontSuspensions[0].gameObject.activeSelf || g.frontSuspensions[0].model.activeSelf);
		// Switching the front type reparents each front wheel under the matching joint of the
		// newly shown model.
		Assert.Equal(ifs.suspensionJoints[0].ifs.transform, g.wheels[0].transform.parent);
		Assert.Equal(ifs.suspensionJoints[1].ifs.transform, g.wheels[1].transform.parent);
		Assert.Equal(2000, PurchaseManager.shoppingCart.suspensionCost);
		Tap(s.frontWidthUp);
		// One width step moves the joint one inch further out from its start at x = −0.5.
		Assert.Equal(-0.5f - Inch, ifs.suspensionJoints[0].transform.localPosition.x, 5);
		// Sent without running frames: the joint position changes at once, while the cart total is
		// only checked after the frames below.
		s.rearLiftUp.SendMessage("OnClick");
		Assert.Equal(0.4f - 3 * Inch, g.rearSuspensions[0].transform.localPosition.y, 5);
		Engine.RunFrames(3, 0.02f);
		// The cart holds front type 2000, the width step 500, and 500 × 3 for the rear lift.
		Assert.Equal(2000 + 500 + 500 * 3, PurchaseManager.shoppingCart.suspensionCost);
		s.frontSpring.value = 0.8f;
		s.rearDamp.value = 0.25f;
		// The spring slider maps to value × 800 + 100, so 0.8 gives 740. The damper is checked for
		// the rear slider at 0.25.
		Assert.All(ifs.suspensionJoints, j => Assert.Equal(740f, j.configurableJoint.linearLimit.spring, 3));
		Assert.Equal(30f, g.rearSuspensions[0].suspensionJoints[0].configurableJoint.linearLimit.damper, 3);
		Tap(s.rearLiftUp);
		// The rear lift button is hidden at the top height.
		Assert.False(s.rearLiftUp.gameObject.activeSelf);
		Assert.Equal(2000 + 500 + 500 * 4, PurchaseManager.shoppingCart.suspensionCost);
		// Dropping the suspension items puts the truck back as loaded. After reopening, the
		// buttons show the loaded state again.
		g.cart.RemoveSuspensionPurchases(false);
		Reopen(s);
		Assert.True(s.rearLiftUp.gameObject.activeSelf && s.frontWidthUp.gameObject.activeSelf);
		Assert.False(s.frontWidthDown.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PartArrowsShowTheGroupAndPriceItFromThePriceList()
	{
		GarageScene g = Open();
		PartsCategoryGUI p = g.partsCategory;
		// Moving one part to the right on the first category shows part 12 instead of 11 and
		// prices it at 1500.
		Tap(p.partRight);
		Assert.True(Part(g, "12").activeSelf);
		Assert.False(Part(g, "11").activeSelf);
		Assert.Equal(1500, PurchaseManager.shoppingCart.partsCost);
		Tap(p.catLeft);
		Assert.Equal("Body", p.menuCameraElement.cameraName);
		Tap(p.partLeft);
		// On Body, the group of parts 27 and 28 replaces part 26, adding 3000 + 800 to the cart.
		Assert.Equal("12,13,15,17,19,24,27,28", ActiveParts(g));
		Assert.Equal(1500 + 3000 + 800, PurchaseManager.shoppingCart.partsCost);
		// Going back to part 26, which the truck was loaded with, removes that group's cost from
		// the cart.
		Tap(p.partLeft);
		Assert.Equal("12,13,15,17,19,24,26", ActiveParts(g));
		Assert.Equal(1500, PurchaseManager.shoppingCart.partsCost);
		// The total is shown with a leading "- " and group separators.
		Assert.Equal("- 1,500", g.cart.totalCost.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PartCategoriesOpenOnOneTheLoadedTruckHas()
	{
		GarageScene g = Open();
		Tap(g.partsCategory.catLeft);
		// Init runs on a background thread and is allowed five seconds. Join returns false if Init
		// does not return in time, so a lookup that never ends fails the assert instead of
		// stopping the test run.
		Func<bool> init = () => { var t = new System.Threading.Thread(g.partsCategory.Init) { IsBackground = true }; t.Start(); return t.Join(5000); };
		g.master.categories.Remove("Body"); // a truck without the category last shown
		Assert.True(init());
		// When the category last shown is gone, Init opens on Hood instead.
		Assert.Equal("Hood", g.partsCategory.menuCameraElement.cameraName);
		g.master.categories.Clear(); // a truck without part categories
		Assert.True(init());
	}

	[Fact]
	public void APickedColourPaintsTheChosenPartCappedOnItsButton()
	{
		GarageScene g = Open();
		ColorPaintButtons body = g.paintButtons[0], ring = g.paintButtons[4];
		Tap(body);
		// Two picks move the picker. The colour from the second pick goes to the body material and
		// to SubstanceManager.
		g.colorPicker.ChangeColor(new Vector2(0, 50));
		g.colorPicker.ChangeColor(new Vector2(0, 100));
		Color picked = g.colorPicker.color;
		Assert.NotEqual(g.slave.colors.body, picked);
		Assert.Equal(picked, g.bodyMat.GetProceduralColor("Color_1"));
		Assert.Equal(picked, SubstanceManager.colorBody);
		// The button shows the picked hue, compared to one decimal place, at a brightness value of
		// 0.8.
		var shown = new ColorHSV(body.uiSprite.color);
		Assert.Equal(0.8f, shown.v, 3);
		Assert.Equal(new ColorHSV(picked).h, shown.h, 1);
		Tap(ring);
		// OnPress reads the touch through UICamera's static camera and lastTouchPosition, so both
		// are set first.
		UICamera.currentCamera = new GameObject("UICamera").AddComponent<Camera>();
		UICamera.lastTouchPosition = new Vector2(0, 20);
		g.colorPicker.gameObject.SendMessage("OnPress", true);
		// A pick after the ring button was tapped paints only the ring colour. The body keeps its
		// earlier colour.
		Assert.Equal(g.colorPicker.color, g.wheelMat.GetProceduralColor("Ring_Color"));
		Assert.NotEqual(picked, g.colorPicker.color);
		Assert.Equal(picked, g.bodyMat.GetProceduralColor("Color_1"));
		Assert.Equal("1,000", g.cart.paintCost.text); // one paint item a part
		MoneyManager.AddMoney(1200);
		Tap(g.cart.checkoutButton);
		// Checking out spends 1000 of the 1200, leaving 200.
		Assert.Equal(200, MoneyManager.CurrentMoney);
		Assert.Equal(picked, g.bodyMat.GetProceduralColor("Color_1")); // the truck reloaded from the saves
		Assert.Empty(Engine.Exceptions);
		// The static camera is cleared so that later tests do not pick it up.
		UICamera.currentCamera = null;
	}

	[Fact]
	public void CartAddsReplacesCancelsAndChecksOut()
	{
		GarageScene g = Open();
		ShoppingCartGUI c = g.cart;
		Tap(g.powertrainGUI.powerUp);
		Tap(g.tireGUI.widthUp);
		// The power item (450) plus the width item (2000) gives 2450. The total is shown in red.
		Assert.Equal("- 2,450", c.totalCost.text);
		Assert.Equal(Color.red, c.totalCost.color);
		// Two width steps down reach 10.5 inches. No tire item stays in the cart at that width, so
		// only the 450 power item remains.
		Tap(g.tireGUI.widthDown, 2);
		Assert.Equal(10.5f * Inch, g.wheels[0].width, 5);
		Assert.Equal("- 450", c.totalCost.text);
		Tap(g.tireGUI.widthUp, 2);
		// Removing the tire items without buying them sets the width back to the loaded 12.5
		// inches and zeroes the tires line.
		c.RemoveTiresPurchases(false);
		Assert.Equal(12.5f * Inch, g.wheels[0].width, 5);
		Assert.Equal("0", c.tiresCost.text);
		Assert.Equal("- 450", c.totalCost.text);
		// With too little money, checkout opens the store and keeps the cart, which still holds
		// 450.
		Tap(c.checkoutButton);
		Assert.True(g.store.gameObject.activeSelf);
		Assert.Equal(450, PurchaseManager.shoppingCart.totalCost);
		MoneyManager.AddMoney(1000);
		Tap(c.checkoutButton);
		// With 1000 added, checkout spends the 450. It then empties the cart, unlocks power index
		// 1 and saves the powertrain option.
		Assert.Equal(550, MoneyManager.CurrentMoney);
		Assert.Equal("550", c.currentMoney.text);
		Assert.Equal("- 0", c.totalCost.text);
		Assert.Empty(PurchaseManager.shoppingCart.shoppingCartCategories.SelectMany(k => k.shoppingCartItems));
		Assert.True(PurchaseManager.upgradeUnlocks.power[1]);
		Assert.Equal("2,1,1", Saved("XJayCurrentPowertrainOption"));
		Assert.Equal(170f, g.drivetrain.maxPower);
		Assert.Equal(17 * Inch / 2f, g.wheels[0].rimRadius, 5); // the truck reloaded from the saves
		// After checkout, reopening shows width up again, and a step down still reaches 10.5
		// inches.
		Reopen(g.tireGUI);
		Assert.True(g.tireGUI.widthUp.gameObject.activeSelf);
		Tap(g.tireGUI.widthDown);
		Assert.Equal(10.5f * Inch, g.wheels[0].width, 5);
		Color saved = g.bodyMat.GetProceduralColor("Color_1");
		Tap(g.paintButtons[0]);
		g.colorPicker.ChangeColor(new Vector2(0, 100));
		// A single paint item costs 500.
		Assert.Equal("- 500", c.totalCost.text);
		// Cancelling drops the width and paint items and restores both to the saved state.
		Tap(c.cancelButton);
		Assert.Equal(12.5f * Inch, g.wheels[0].width, 5);
		Assert.Equal(saved, g.bodyMat.GetProceduralColor("Color_1"));
		Assert.Equal("- 0", c.totalCost.text);
		Assert.Empty(Engine.Exceptions);
	}

	// What a billing service does when a purchase completes; the stand-in never does it by itself.
	static void CompletePurchase(string id)
	{
		// Reads the private static completion delegate from Unibiller by reflection and invokes it
		// with the item whose Id matches, as a finished purchase would.
		var completed = (Action<PurchasableItem>)typeof(Unibiller).GetField("onPurchaseCompleteEvent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		completed(Array.Find(Unibiller.AllPurchasableItems, i => i.Id == id));
	}

	[Fact]
	public void ACompletedPurchaseCreditsItsPackAndTheCartShowsIt()
	{
		GarageScene g = Open();
		CompletePurchase("currency.small");
		// The small currency pack credits 25000.
		Assert.Equal(25000, MoneyManager.CurrentMoney);
		Assert.Equal("25,000", g.cart.currentMoney.text);
		CompletePurchase("multiplier.small");
		// The small multiplier pack sets the multiplier to 1.5 and also adds 10000 to the money.
		Assert.Equal(1.5f, MoneyManager.MoneyMultiplier);
		Assert.Equal(35000, MoneyManager.CurrentMoney);
		Assert.Equal("35,000", g.cart.currentMoney.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EverySaveSurvivesARestart()
	{
		GarageScene g = Open();
		Tap(g.powertrainGUI.powerUp);
		Tap(g.tireGUI.widthUp);
		Tap(g.suspensionGUI.frontTypeRight);
		Tap(g.partsCategory.partRight);
		Tap(g.paintButtons[0]);
		g.colorPicker.ChangeColor(new Vector2(0, 150));
		Color paint = g.colorPicker.color;
		g.suspensionGUI.rearSpring.value = 0.3f;
		// OnDragEnd is sent so the slider value gets saved.
		g.suspensionGUI.rearSpring.SendMessage("OnDragEnd");
		SteeringSelectionGUI.Instance.IncrementSteering();
		TutorialGUI.Instance.ThrottleTutorialIsNeeded = false;
		MoneyManager.AddMoney(100000);
		Tap(g.cart.checkoutButton);
		int money = MoneyManager.CurrentMoney;
		// Checkout subtracts power 450, two width items of 1000, the front type 2000, hood part 12
		// at 1500 and paint 500.
		Assert.Equal(100000 - 450 - 1000 * 2 - 2000 - 1500 - 500, money);

		// After the restart, everything below is read back from the saves alone.
		Restart();
		g = Open();
		Assert.Equal(money, MoneyManager.CurrentMoney);
		Assert.Equal(100000 - money, StatisticsManager.GetTruckMoneySpent());
		Assert.Equal(170f, g.drivetrain.maxPower);
		Assert.Equal(13.5f * Inch, g.wheels[2].width, 5);
		Assert.True(g.frontSuspensions[1].gameObject.activeSelf);
		Assert.Equal("12,13,15,17,19,24,26", ActiveParts(g));
		Assert.Equal(paint, g.bodyMat.GetProceduralColor("Color_1"));
		// The rear spring is 0.3 × 800 + 100 = 340.
		Assert.Equal(0.3f * 800 + 100, g.rearSuspensions[0].suspensionJoints[0].configurableJoint.linearLimit.spring, 3);
		Assert.Equal(0.3f, g.suspensionGUI.rearSpring.value);
		Assert.Equal(1, SaveManager.LoadControlSettings().GetSteering());
		Assert.False(TutorialGUI.Instance.ThrottleTutorialIsNeeded);
		Assert.True(PurchaseManager.upgradeUnlocks.parts[12] && PurchaseManager.upgradeUnlocks.suspensionFrontType[1]);
		// Stepping down and back up to the owned levels leaves nothing to pay, because they are
		// now unlocked.
		Tap(g.powertrainGUI.powerDown);
		Tap(g.powertrainGUI.powerUp);
		Tap(g.tireGUI.widthDown);
		Tap(g.tireGUI.widthUp);
		Assert.Equal(0, PurchaseManager.shoppingCart.totalCost);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SavesReadBackOnADeviceWithADecimalComma()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		(comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
		CultureInfo.CurrentCulture = comma;
		try
		{
			GarageScene g = Open();
			Tap(g.paintButtons[0]);
			g.colorPicker.ChangeColor(new Vector2(0, 150));
			Color paint = g.colorPicker.color;
			g.suspensionGUI.rearSpring.value = 0.3f;
			g.suspensionGUI.rearSpring.SendMessage("OnDragEnd");
			MoneyManager.AddMoney(1000);
			float played = StatisticsManager.GetTruckTimePlayed();
			Tap(g.cart.checkoutButton);
			Restart();
			// The time played must also read back exactly under this culture.
			Assert.Equal(played, SaveManager.GetTruckStatistics("XJay").timePlayed);
			g = Open();
			Assert.Equal(paint, g.bodyMat.GetProceduralColor("Color_1"));
			Assert.Equal(0.3f, g.suspensionGUI.rearSpring.value);
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			// Restores the test thread's culture even if an assert failed.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void SavedPartsMatchWholePartNumbers()
	{
		var g = new GarageScene();
		// Added before Run, so this part takes part in loading. It comes last in child order.
		new GameObject("1_Tow_Hook").transform.parent = g.bodyParts.transform;
		PlayerPrefs.SetString("XJayCurrentParts", new SimplerAES().Encrypt("1,26"));
		g.Run();
		// The save "1,26" shows part 26 and the one-digit part 1 only. Parts 11–19, whose numbers
		// start with 1, stay hidden, and the other loaded parts are not shown either.
		Assert.Equal("26,1_", ActiveParts(g));
	}

	[Fact]
	public void PartToolsListSaveAndRestoreTheShownParts()
	{
		GarageScene g = Open();
		Tap(g.partsCategory.catLeft);
		Tap(g.partsCategory.partLeft);
		GameObject prefab = ListPrefab();
		UpgradePartsOLD old = NewUpgradePartsOLD(prefab);
		Engine.RunFrame(0.02f);
		// The old tool makes one list per category that has options and hides every part on its
		// first frame.
		Assert.Equal(new[] { "Bed", "Bumper", "Cage", "Fender", "Hood", "Light" }, old.popupLists.Where(l => l != null).Select(l => l.name));
		Assert.Equal("", ActiveParts(g));
		UIPopupListAdvanced light = old.popupLists.First(l => l != null && l.name == "Light");
		Assert.Equal(new[] { "None", "Bar" }, light.items);
		light.value = "Bar";
		old.popupLists.First(l => l != null && l.name == "Cage").value = "Roll";
		// Light "Bar" shows part 28, and Cage "Roll" shows part 27.
		Assert.Equal("27,28", ActiveParts(g));
		Tap(old.button);
		// The old tool saves a raw comma list that ends with the shown parts 27 and 28.
		Assert.Equal("-13,-12,-11,-10,-9,-7,-6,-5,-4,-3,-1,27,28", PlayerPrefs.GetString("XJaySetup"));

		foreach (Transform t in g.bodyParts.transform) t.gameObject.SetActive(true); // the setup scene shows every part
		UpgradeParts parts = NewUpgradeParts(prefab);
		Engine.RunFrame(0.02f);
		// The newer tool also hides every part on its first frame. Within 30 frames it has
		// restored 27 and 28 from the saved setup.
		Assert.Equal("", ActiveParts(g));
		Assert.Equal(new[] { "None", "Bar" }, parts.popupLists[6].items);
		Engine.RunFrames(30, 0.02f);
		Assert.Equal("27,28", ActiveParts(g));
		UpgradeParts.Truck truck = parts.trucks[0];
		UIPopupListAdvanced hood = parts.popupLists.First(l => l != null && l.name == "Hood");
		hood.value = "Vented";
		Assert.Equal("12,27,28", ActiveParts(g));
		// When part 12 is on a bumper's exclude list, choosing that bumper leaves hood part 12
		// shown and keeps the bumper out of the active list.
		truck.bumpers[1].excludeList = new[] { 12 };
		parts.popupLists.First(l => l != null && l.name == "Bumper").value = truck.bumpers[1].partName;
		Assert.Equal("12,27,28", ActiveParts(g));
		Assert.DoesNotContain(truck.bumpers[1].globalPartID, truck.activePartsList);
		Tap(parts.button);
		// The saved setup now includes 12 along with 27 and 28.
		Assert.Equal("-13,-12,-11,-10,-9,-8,-7,-5,-4,-3,-2,-1,12,27,28", PlayerPrefs.GetString("XJaySetup"));
		hood.value = "Stock";
		Assert.Equal("27,28", ActiveParts(g));

		// The grid child is created before activation because the view fills it when it starts.
		FillPartsScrollView view = AddTool<FillPartsScrollView>("PartsView", f =>
		{
			f.ListItem = prefab;
			new GameObject("UIGrid").transform.parent = f.transform;
		});
		Assert.Equal(new[] { "Hood", "FrontBumper", "RearBumper", "FrontFender", "RearFender", "Mirror", "Slider", "Bed", "Body" },
			view.uiGrid.transform.Cast<Transform>().Select(t => t.GetComponent<UILabel>().text));
		// The ninth category (index 8), Body, holds the same 27,28 group as the garage's data.
		Assert.Equal(new[] { Part(g, "27"), Part(g, "28") }, view.categories[8].groups[1].parts);
		Reopen(view);
		Engine.RunFrame(0.02f);
		// Reopening does not add items: the grid still has 9.
		Assert.Equal(9, view.uiGrid.transform.Cast<Transform>().Count());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void PartListsActOnTheTruckTheyBelongTo()
	{
		GarageScene g = Open();
		// A copy of the truck under the same name, so the tools find two trucks and must keep
		// their lists apart.
		GameObject second = UnityEngine.Object.Instantiate(g.truck);
		second.name = "XJay";
		Transform secondParts = second.GetComponent<TruckMainSlave>().bodyParts.transform;
		Action showAll = () => { foreach (Transform t in g.bodyParts.transform.Cast<Transform>().Concat(secondParts.Cast<Transform>())) t.gameObject.SetActive(true); };
		GameObject prefab = ListPrefab();
		showAll(); // the setup scene shows every part
		UpgradePartsOLD old = NewUpgradePartsOLD(prefab);
		Engine.RunFrame(0.02f);
		// The lists run in blocks of 13 per truck, so 13 + 5 is the second truck's hood in the old
		// tool.
		old.popupLists[13 + 5].value = "Vented"; // the second truck's hood
		Assert.True(secondParts.Find("12_Hood_2_Vented").gameObject.activeSelf);
		Assert.Equal("", ActiveParts(g));
		showAll();
		UpgradeParts parts = NewUpgradeParts(prefab);
		Engine.RunFrames(30, 0.02f);
		// In the newer tool, the second truck's light list is 13 + 6, matching index 6 in the
		// single-truck test.
		parts.popupLists[13 + 6].value = "Bar"; // the second truck's light
		Assert.True(secondParts.Find("28_Light_1_Bar").gameObject.activeSelf);
		Assert.Equal("", ActiveParts(g));
	}

	[Fact]
	public void UpgradeUnlocksSaveStringRoundTrips()
	{
		Open();
		PurchaseManager.Unlock(CartPurchaseType.Power, 7);
		PurchaseManager.Unlock(CartPurchaseType.PartsBed, 25);
		PurchaseManager.Unlock(CartPurchaseType.SuspensionRearHeight, 0, 4);
		PurchaseManager.Unlock(CartPurchaseType.SuspensionFrontWidth, 1, 2);
		string saved = PurchaseManager.upgradeUnlocks.GetSaveString();
		var copy = new PurchaseManager.UpgradeUnlocks(saved);
		// A string parsed back into unlocks produces the same string and the same flags.
		// Neighbouring indices stay locked.
		Assert.Equal(saved, copy.GetSaveString());
		Assert.True(copy.power[7] && copy.parts[25] && copy.suspensionRearHeight[0][4] && copy.suspensionFrontWidth[1][2]);
		Assert.False(copy.power[6] || copy.parts[26] || copy.suspensionFrontWidth[0][2]);
		// Front height has one list per side. Rear height side 0 holds five levels.
		Assert.Equal(2, copy.suspensionFrontHeight.Length);
		Assert.Equal(5, copy.suspensionRearHeight[0].Count);
	}

	[Fact]
	public void CartTotalsFollowCategoriesAndSides()
	{
		GarageScene g = Open();
		PurchaseManager.ShoppingCart cart = PurchaseManager.shoppingCart;
		cart.AddItemToCart(CartPurchaseType.Paint, 3, 100);
		cart.AddItemToCart(CartPurchaseType.PartsHood, 12, 1500);
		cart.AddItemToCart(CartPurchaseType.Traction, 4, 700);
		cart.AddItemToCart(CartPurchaseType.SuspensionFrontType, 1, 2000);
		cart.AddItemToCart(CartPurchaseType.SuspensionRearHeight, 0, 500, 3);
		cart.AddItemToCart(CartPurchaseType.RimType, 2, 500);
		// The two suspension items add up to 2000 + 500. The five lines total 5300, shown on the
		// cart.
		Assert.Equal((100, 1500, 700, 2500, 500), (cart.paintCost, cart.partsCost, cart.powertrainCost, cart.suspensionCost, cart.tiresCost));
		Assert.Equal("- 5,300", g.cart.totalCost.text);
		Assert.Contains(3, PurchaseManager.paintUnlocks);
		Assert.True(g.cart.categoryIcons[(int)PurchaseCategory.Suspension].activeSelf);
		// Removing the front suspension items leaves the 500 rear item.
		cart.RemoveCategoryFromCart(PurchaseCategory.Suspension, true, FrontOrRear.Front);
		Assert.Equal(500, cart.suspensionCost);
		cart.RemoveItemFromCart(CartPurchaseType.Paint, 3);
		// Removing a paint item also drops its entry from the paint unlocks. The money label shows
		// the 100 taken off.
		Assert.Empty(PurchaseManager.paintUnlocks);
		Assert.Equal("0", g.cart.paintCost.text);
		Assert.Equal("- 100", g.cart.moneyAnimation.text);
		// The total is 5300 − 2000 − 100 = 3200.
		Assert.Equal("- 3,200", g.cart.totalCost.text);
	}

	[Fact]
	public void TireHeightAndRimSizeKeepEachOtherConsistent()
	{
		GarageScene g = Open();
		TireSizeGUI t = g.tireGUI;
		// Two rim steps go from 17 to 20 to 22 inches.
		Tap(t.wheelSizeUp, 2);
		Assert.Equal(22 * Inch / 2f, g.wheels[0].rimRadius, 5);
		// Lowering the tire to 28 inches forces the rim down to 20, the largest rim that fits. The
		// height-down button is then hidden, while rim-up stays available.
		Tap(t.heightDown);
		Assert.Equal(28 * Inch / 2f, g.wheels[0].radius, 5);
		Assert.Equal(20 * Inch / 2f, g.wheels[0].rimRadius, 5);
		Assert.False(t.heightDown.gameObject.activeSelf);
		Assert.True(t.wheelSizeUp.gameObject.activeSelf);
		// Raising the rim back to 22 lifts the tire height to 31. The sphere collider radius is
		// (22 + 31) inches / 2 / 2.5.
		Tap(t.wheelSizeUp);
		Assert.Equal(22 * Inch / 2f, g.wheels[0].rimRadius, 5);
		Assert.Equal(31 * Inch / 2f, g.wheels[0].radius, 5);
		Assert.Equal((22 + 31) * Inch / 2f / 2.5f, g.wheels[0].sphereCollider.radius, 5);
		Assert.Equal(500 * 3, PurchaseManager.shoppingCart.tiresCost); // the owned height is free
	}

	[Fact]
	public void WrongOrMissingSavesFallBackWhereTheGameChecks()
	{
		// An empty unlock save and a setup containing a non-number, an empty entry and an unknown
		// part 99 are written before the garage opens.
		SaveManager.SaveUpgradeUnlocks("XJay", string.Empty);
		PlayerPrefs.SetString("XJaySetup", "bad,,26,99");
		GarageScene g = Open();
		// The empty unlock save is replaced by a fresh set and written back.
		Assert.Equal(17, PurchaseManager.upgradeUnlocks.parts.Count);
		Assert.Equal(PurchaseManager.upgradeUnlocks.GetSaveString(), SaveManager.LoadUpgradeUnlocks("XJay"));
		Assert.Equal("true,true,true,true,true,true", SaveManager.LoadTutorialStates());
		Assert.True(g.mainMenu.truckTutorial.activeSelf);
		Assert.Equal(0, MoneyManager.CurrentMoney);
		NewUpgradeParts(ListPrefab());
		Engine.RunFrames(30, 0.02f);
		// Only the valid part 26 from the setup is shown. The other entries are skipped without
		// throwing.
		Assert.Equal("26", ActiveParts(g));
		Assert.Empty(Engine.Exceptions);
	}
}
