// The host's part of the garage: the objects the garage scene and the truck prefab hold, with their
// inspector values, built as Unity would load them. The start and the tests read the references back.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything is created in the constructor in a set order: the update and level managers, the
/// truck and its rig, the master and its dashboard, the menus, the truck selection and last the
/// powertrain selector. Fields keep the objects other code reads back, and Run is the only other
/// public method.
/// </summary>
public class GarageScene
{
	// Body parts under bodyParts: number first, as the save strings and the price list key them.
	public static readonly string[] PartNames = {
		"11_Hood_1_Stock", "12_Hood_2_Vented", "13_Bumper_1_Stock", "14_Bumper_2_Winch", "15_Bumper_3_Stock",
		"16_Bumper_4_Tube", "17_Fender_1_Stock", "18_Fender_2_Flat", "19_Fender_3_Stock", "21_Fender_4_Flat",
		"22_Mirror_1_Side", "23_Slider_1_Rock", "24_Bed_1_Stock", "25_Bed_2_Flat", "26_Shell_1_Hardtop",
		"27_Cage_1_Roll", "28_Light_1_Bar" };
	/// <summary>
	/// These are the prefixes of the parts BuildTruck leaves active. A part shows when its name
	/// starts with any of them, so seven of the seventeen start visible, and the underscore keeps
	/// each prefix to one part number.
	/// </summary>
	static readonly string[] StockParts = { "11_", "13_", "15_", "17_", "19_", "24_", "26_" };
	/// <summary>
	/// There are nine categories, in the order BuildMenus adds their elements under
	/// PartsCategoryGUI. Each name is used as both the element's object name and its menu camera
	/// name.
	/// </summary>
	static readonly (string name, CartPurchaseType type)[] PartCategories = {
		("Hood", CartPurchaseType.PartsHood), ("FrontBumper", CartPurchaseType.PartsFrontBumper),
		("RearBumper", CartPurchaseType.PartsRearBumper), ("FrontFender", CartPurchaseType.PartsFrontFender),
		("RearFender", CartPurchaseType.PartsRearFender), ("Mirror", CartPurchaseType.PartsMirror),
		("Slider", CartPurchaseType.PartsSlider), ("Bed", CartPurchaseType.PartsBed), ("Body", CartPurchaseType.PartsBody) };

	/// <summary>
	/// truck is named after the save's current truck, and bodyParts is its child that holds every
	/// part object.
	/// </summary>
	public GameObject truck, bodyParts;
	public TruckMainSlave slave;
	public TruckMainMaster master;
	public Drivetrain drivetrain;
	public Axles axles;
	/// <summary>
	/// Wheels are added in corner order, so 0 and 1 are the front wheels and 2 and 3 the rear,
	/// which the axle assignment relies on.
	/// </summary>
	public List<Wheel> wheels = new List<Wheel>();
	/// <summary>
	/// Front holds the solid axle at index 0 and the independent suspension at 1, while rear holds
	/// only a solid axle. WheelAt hangs the wheels from index 0 of each.
	/// </summary>
	public List<SuspensionModel> frontSuspensions = new List<SuspensionModel>(), rearSuspensions = new List<SuspensionModel>();
	/// <summary>
	/// bodyMat is shared by the Body renderer and all parts, partsMat is used only by the Parts
	/// renderer, and wheelMat by every wheel's Rim.
	/// </summary>
	public ProceduralMaterial bodyMat, partsMat, wheelMat;
	public UpdateManager updateManager;
	public MenuCameras menuCameras;
	public PartsCategoryGUI partsCategory;
	public SuspensionSelectionGUI suspensionGUI;
	public TireSizeGUI tireGUI;
	public PowertrainSelectorGUI powertrainGUI;
	public ShoppingCartGUI cart;
	public MainMenuButtons mainMenu;
	public InAppPurchaseGUI store;
	public ColorPicker colorPicker;
	/// <summary>
	/// There is one button per colour input in BuildMenus's list, seven in all.
	/// </summary>
	public List<ColorPaintButtons> paintButtons = new List<ColorPaintButtons>();

	public GarageScene()
	{
		// These values are set while the object is inactive, so its Awake already sees the update
		// address, the news slots and the pricing.
		updateManager = Add<UpdateManager>("UpdateManager", u =>
		{
			// Path.Combine joins the parts with the platform's separator, and Uri turns the
			// absolute path into a file URI string.
			u.mainUpdateURL = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "UpdateServer", "patch.json")).AbsoluteUri;
			// Text and link each get four news slots, all null until filled.
			u.newsString = new string[4];
			u.newsUrl = new string[4];
			// Until a patch supplies pricing, MoneyManager uses this one. The thirtieth step
			// evaluates the curve at 1, so it costs round(1000 × 1 × 1 + 100) = 1100.
			u.powertrainPricing = new PowertrainUpgradePricing { steps = 30, startingMoney = 1000, multiplier = 1, addition = 100 };
			// Keys at 0 and 1 span the 0..1 fraction that the cost loop passes in steps of 1/30.
			u.powertrainPricingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		});
		// LevelManager's Awake runs as it is added and reads the saved level and unlocks.
		Go("LevelManager").AddComponent<LevelManager>();
		Go("Skidmarks").AddComponent<Skidmarks>();
		BuildTruck(SaveManager.GetCurrentTruck());
		// The master gets its own Dashboard child, separate from the one under the truck.
		master = Go("TruckMainMaster").AddComponent<TruckMainMaster>();
		master.dashboard = Go("Dashboard", master.transform).AddComponent<DashBoard>();
		BuildMenus();
		Go("TruckSelectionGUI").AddComponent<TruckSelectionGUI>();
		// Opened after the truck selection has loaded the truck, as its ticks read the powertrain.
		powertrainGUI = Add<PowertrainSelectorGUI>("PowertrainSelectorGUI", g =>
		{
			(g.powerDown, g.powerUp, g.powerLabel, g.powerBar) = (Button("PowerDown"), Button("PowerUp"), Label("PowerLabel"), Bar("PowerBar"));
			(g.tractionDown, g.tractionUp, g.tractionLabel, g.tractionBar) = (Button("TractionDown"), Button("TractionUp"), Label("TractionLabel"), Bar("TractionBar"));
			(g.brakesDown, g.brakesUp, g.brakesLabel, g.brakesBar) = (Button("BrakesDown"), Button("BrakesUp"), Label("BrakesLabel"), Bar("BrakesBar"));
		});
	}

	// Runs frames: the first one starts the garage (TruckSelectionGUI.Start loads the saved truck).
	public void Run(int frames = 5)
	{
		// Each frame advances by a fixed 0.02 s. The default of five covers the start frame and
		// four more.
		Engine.RunFrames(frames, 0.02f);
	}

	/// <summary>
	/// The truck root is built first and TruckMainSlave last, so every object the slave's fields
	/// point at exists when they are set.
	/// </summary>
	void BuildTruck(string name)
	{
		truck = Go(name);
		truck.tag = "Car";
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<CarDynamics>();
		truck.AddComponent<CarController>();
		Go("Dashboard", truck.transform).AddComponent<DashBoard>();
		drivetrain = Go("Drivetrain", truck.transform).AddComponent<Drivetrain>();
		axles = Go("Axles", truck.transform).AddComponent<Axles>();
		// Renderer hands back the material it attached, so the field and the renderer hold the
		// same instance.
		bodyMat = Renderer("Body", truck.transform, Material());
		partsMat = Renderer("Parts", truck.transform, Material());
		// This material is not attached here; each wheel's Rim takes it in WheelAt, which runs
		// after this line.
		wheelMat = Material(("Wheels", new[] { "Steel", "Spoke", "Beadlock", "Mesh" }), ("Tires", new[] { "AllTerrain", "MudTerrain", "Swamper" }));

		bodyParts = Go("bodyParts", truck.transform);
		foreach (string part in PartNames)
		{
			// Each part is a tagged child of bodyParts with an empty MeshFilter and the shared
			// body material.
			GameObject p = Go(part, bodyParts.transform);
			p.tag = "Part";
			p.AddComponent<MeshFilter>();
			p.AddComponent<MeshRenderer>().sharedMaterial = bodyMat;
			// Array.Exists tries part.StartsWith with each prefix. 13_Bumper_1_Stock matches "13_"
			// and is active, while 14_Bumper_2_Winch matches none and stays hidden.
			p.SetActive(Array.Exists(StockParts, part.StartsWith));
		}
		// This is added once all seventeen parts are parented and switched on or off.
		bodyParts.AddComponent<CombineMeshes>();

		// The front solid axle sits at z 1.4 and the rear at -1.4. The independent front is built
		// as well but carries no wheels here.
		frontSuspensions.Add(Suspension("FrontSolidAxle", 1.4f, false));
		frontSuspensions.Add(Suspension("FrontIFS", 1.4f, true));
		rearSuspensions.Add(Suspension("RearSolidAxle", -1.4f, false));
		foreach (Corner corner in new[] { Corner.FrontLeft, Corner.FrontRight, Corner.RearLeft, Corner.RearRight })
			wheels.Add(WheelAt(corner));
		// GetRange(0, 2) and GetRange(2, 2) split the list by the corner order of the loop above,
		// so reordering that loop would move wheels to the other axle.
		axles.frontAxle.wheels = wheels.GetRange(0, 2).ToArray();
		axles.rearAxle.wheels = wheels.GetRange(2, 2).ToArray();

		slave = truck.AddComponent<TruckMainSlave>();
		slave.bodyParts = bodyParts;
		// Find looks only at direct children, which Renderer made above as Body and Parts. If a
		// child is missing, Find gives null and the .gameObject access throws.
		slave.bodyMatObject = truck.transform.Find("Body").gameObject;
		slave.partsMatObject = truck.transform.Find("Parts").gameObject;
		// Of everything WheelAt makes, only the Rim carries a MeshRenderer, so this is the
		// front-left rim.
		slave.wheelMatObject = wheels[0].GetComponentInChildren<MeshRenderer>().gameObject;
		slave.frontSuspensions = frontSuspensions;
		slave.rearSuspensions = rearSuspensions;
		// There are three widths, five heights and four rims. The four wheel types and three tire
		// types match wheelMat's Wheels and Tires options in count.
		slave.wheelOptions = new WheelOptions
		{
			widthDefault = 1, heightsDefault = 1, rimsDefault = 1,
			widths = new List<float> { 10.5f, 12.5f, 13.5f }, heights = new List<int> { 28, 31, 33, 35, 37 },
			rims = new List<int> { 15, 17, 20, 22 }, wheelTypes = new List<int> { 0, 1, 2, 3 }, tireType = new List<int> { 0, 1, 2 }
		};
		slave.powertrainOptions = new PowertrainOptions { powerStart = 150, powerEnd = 450, tractionStart = 1, tractionEnd = 2, brakesStart = 1000, brakesEnd = 4000 };
		// There are seven colours, as many as the paint buttons BuildMenus adds.
		slave.colors = new TruckMainSlave.Colors
		{
			body = new Color(0.7f, 0.1f, 0.1f), metal = new Color(0.5f, 0.5f, 0.5f), tube = Color.black, axle = new Color(0.3f, 0.3f, 0.3f),
			ring = Color.white, spoke = new Color(0.6f, 0.6f, 0.6f), bolt = Color.yellow
		};
	}

	// A solid axle is one jointed body; an independent suspension has a jointed arm per side.
	SuspensionModel Suspension(string name, float z, bool ifs)
	{
		GameObject g = Go(name, truck.transform);
		// The suspension is raised 0.4 and placed along z by the caller: 1.4 for the front, -1.4
		// for the rear.
		g.transform.localPosition = new Vector3(0, 0.4f, z);
		var joints = new List<SuspensionJoint>();
		// A solid axle loops once with no side and puts its Rigidbody and joint on g itself. An
		// independent suspension makes a Left and a Right child instead.
		foreach (string side in ifs ? new[] { "Left", "Right" } : new[] { "" })
		{
			GameObject j = ifs ? Go(side, g.transform) : g;
			// Only lines guarded by ifs use x, so for a solid axle its value has no effect.
			float x = side == "Left" ? -0.5f : 0.5f;
			if (ifs) j.transform.localPosition = new Vector3(x, 0, 0);
			j.AddComponent<Rigidbody>();
			SuspensionJoint joint = j.AddComponent<SuspensionJoint>();
			joint.configurableJoint = j.AddComponent<ConfigurableJoint>();
			if (ifs)
			{
				joint.ifs = Go("Mount", j.transform).AddComponent<IFSModel>();
				// Mathf.Sign maps -0.5 to -1 and 0.5 to 1, so the left mount's y is -1 and the
				// right's is 1.
				joint.ifs.position = new Vector3(0, Mathf.Sign(x), 0);
			}
			joints.Add(joint);
		}
		// The parent of the independent arms needs its own Rigidbody. A solid axle's g already got
		// one in the loop, so each g ends up with exactly one.
		if (ifs) g.AddComponent<Rigidbody>();
		SuspensionModel model = g.AddComponent<SuspensionModel>();
		// This adds an empty child named after the suspension plus "Model", for example
		// FrontIFSModel.
		model.model = Go(name + "Model", g.transform);
		model.suspensionJoints = joints;
		model.defaultHeightIndex = 2;
		model.suspensionOptions = new SuspensionOptions
		{
			springMin = 100, springMax = 900, dampMin = 10, dampMax = 90,
			lifts = new List<int> { 0, 1, 2, 3, 4 }, widths = new List<int> { 0, 1, 2 }
		};
		return model;
	}

	Wheel WheelAt(Corner corner)
	{
		bool front = corner == Corner.FrontLeft || corner == Corner.FrontRight;
		bool left = corner == Corner.FrontLeft || corner == Corner.RearLeft;
		// Each wheel hangs from index 0 of the front or rear list, so all four wheels start on
		// solid axles.
		GameObject g = Go("Wheel" + corner, (front ? frontSuspensions[0] : rearSuspensions[0]).transform);
		// Left wheels sit at x -0.8 and right wheels at 0.8. For example, RearRight sits at (0.8,
		// 0, 0) under RearSolidAxle, which is itself at z -1.4.
		g.transform.localPosition = new Vector3(left ? -0.8f : 0.8f, 0, 0);
		Wheel wheel = g.AddComponent<Wheel>();
		GameObject model = Go("Model", g.transform);
		Renderer("Rim", model.transform, wheelMat);
		WheelModel wm = model.AddComponent<WheelModel>();
		wm.corner = corner;
		wm.wheelBone = Go("WheelBone", model.transform);
		wm.tireBone = Go("TireBone", model.transform);
		// This returns the Wheel on the outer object; the rim and WheelModel are on its Model
		// child.
		return wheel;
	}

	/// <summary>
	/// Menus whose fields must be set before Awake go through Add. The results of those not read
	/// back later are dropped.
	/// </summary>
	void BuildMenus()
	{
		GameObject cams = Go("MenuCameras");
		// The GameObject overload is used because cams already exists, and the five rig children
		// are made under it while it is inactive.
		menuCameras = Add<MenuCameras>(cams, m =>
		{
			(m.horizRotation, m.vertRotation, m.zoom) = (Go("Horizontal", cams.transform).transform, Go("Vertical", cams.transform).transform, Go("Zoom", cams.transform).transform);
			(m.cam, m.target) = (Go("Camera", cams.transform).transform, Go("Target", cams.transform).transform);
		});
		partsCategory = Add<PartsCategoryGUI>("PartsCategoryGUI", g =>
		{
			// The elements are children of the GUI, made while it is inactive and in
			// PartCategories order.
			foreach (var (name, type) in PartCategories)
			{
				PartsCategoryGuiElement e = Go(name, g.transform).AddComponent<PartsCategoryGuiElement>();
				e.type = type;
				e.menuCameraName = name;
			}
			(g.partLeft, g.partRight, g.catLeft, g.catRight) = (Button("PartLeft"), Button("PartRight"), Button("CategoryLeft"), Button("CategoryRight"));
			// PartsCamera is a root object, not a child of the GUI.
			g.menuCameraElement = Go("PartsCamera").AddComponent<MenuCameraElement>();
		});
		Add<SteeringSelectionGUI>("SteeringSelectionGUI", g => { g.menuSelections = new List<GameObject> { Go("Wheel"), Go("Arrows") }; g.controls = new List<GameObject>(); });
		Add<ReverseSelectionGUI>("ReverseSelectionGUI", g => { g.menuSelections = new List<GameObject> { Go("Auto"), Go("Button") }; g.controls = new List<GameObject>(); });
		Add<FlexyRamps>("FlexyRamps", f => { f.button = Button("RampsButton"); f.ramps = Go("Ramps"); f.xGraphic = Go("RampsOff"); });
		suspensionGUI = Add<SuspensionSelectionGUI>("SuspensionSelectionGUI", g =>
		{
			(g.frontTypeLeft, g.frontTypeRight, g.rearTypeLeft, g.rearTypeRight) = (Button("FrontTypeLeft"), Button("FrontTypeRight"), Button("RearTypeLeft"), Button("RearTypeRight"));
			(g.frontLiftDown, g.frontLiftUp, g.rearLiftDown, g.rearLiftUp) = (Button("FrontLiftDown"), Button("FrontLiftUp"), Button("RearLiftDown"), Button("RearLiftUp"));
			(g.frontWidthDown, g.frontWidthUp, g.rearWidthDown, g.rearWidthUp) = (Button("FrontWidthDown"), Button("FrontWidthUp"), Button("RearWidthDown"), Button("RearWidthUp"));
			(g.frontSpring, g.rearSpring, g.frontDamp, g.rearDamp) = (Slider("FrontSpring"), Slider("RearSpring"), Slider("FrontDamp"), Slider("RearDamp"));
		});
		cart = Add<ShoppingCartGUI>("ShoppingCartGUI", g =>
		{
			(g.currentMoney, g.totalCost, g.moneyAnimation) = (Label("Money"), Label("Total"), Label("MoneyAnimation"));
			(g.paintCost, g.partsCost, g.powertrainCost, g.suspensionCost, g.tiresCost) = (Label("Paint"), Label("Parts"), Label("Powertrain"), Label("Suspension"), Label("Tires"));
			(g.checkoutButtons, g.checkoutButton, g.cancelButton) = (Go("CheckoutButtons"), Button("Checkout"), Button("Cancel"));
			g.grid = Go("CartGrid").AddComponent<UIGrid>();
			// This makes one root object per PurchaseCategory name, in the order Enum.GetNames
			// returns, each named with an "Icon" suffix.
			g.categoryIcons = Array.ConvertAll(Enum.GetNames(typeof(PurchaseCategory)), n => Go(n + "Icon"));
		});
		tireGUI = Add<TireSizeGUI>("TireSizeGUI", g =>
		{
			(g.widthDown, g.widthUp, g.heightDown, g.heightUp) = (Button("WidthDown"), Button("WidthUp"), Button("HeightDown"), Button("HeightUp"));
			(g.wheelSizeDown, g.wheelSizeUp, g.wheelLeft, g.wheelRight) = (Button("RimDown"), Button("RimUp"), Button("RimLeft"), Button("RimRight"));
			(g.tireLeft, g.tireRight) = (Button("TireLeft"), Button("TireRight"));
		});
		Add<MenuSounds>("MenuSounds", m => m.iap = new AudioClip("iap", 1f));
		Add<SoundSettingsGUI>("SoundSettingsGUI", g => (g.truckSlider, g.environmentSlider, g.menuSlider) = (Slider("TruckVolume"), Slider("EnvironmentVolume"), Slider("MenuVolume")));
		// Unibill is added directly, before the store GUI.
		Go("Unibill").AddComponent<UnibillImplementation>();
		store = Add<InAppPurchaseGUI>("InAppPurchaseGUI", g =>
		{
			(g.IapPanel, g.pleaseWaitMessage, g.noInternetMessage) = (Go("Panel", g.transform), Go("PleaseWait", g.transform), Go("NoInternet", g.transform));
			(g.restorePurchases, g.backButton) = (Button("Restore"), Button("Back"));
			(g.currencyGrid, g.multiplierGrid, g.socialGrid) = (Go("Currency").AddComponent<UIGrid>(), Go("Multipliers").AddComponent<UIGrid>(), Go("Social").AddComponent<UIGrid>());
		});
		mainMenu = Add<MainMenuButtons>("MainMenuButtons", g => { g.truckTutorial = Go("TruckTutorial"); g.homeTutorial = Go("HomeTutorial"); });
		Go("TutorialGUI").AddComponent<TutorialGUI>();
		colorPicker = Add<ColorPicker>("ColorPicker", p =>
		{
			// The texture sits on the picker's own object, not on a child.
			p.uiTexture = p.gameObject.AddComponent<UITexture>();
			p.uiTexture.height = 200;
			// The strip is sized from the picker's own ImageWidth and ImageHeight, which are read
			// while its object is still inactive.
			p.uiTexture.mainTexture = Strip(p.ImageWidth, p.ImageHeight);
			p.currentColor = Go("CurrentColor", p.transform).AddComponent<UISprite>();
		});
		// Each button object is named "Paint" plus the enum name, for example PaintColor_1 or
		// PaintLinks_and_axles.
		foreach (ColorType type in new[] { ColorType.Color_1, ColorType.Metals, ColorType.Tubes, ColorType.Links_and_axles, ColorType.Ring_Color, ColorType.Spoke_Color, ColorType.Bolt_Color })
			paintButtons.Add(Add<ColorPaintButtons>("Paint" + type, b =>
			{
				// The sprite and UIButton go on the button's own object before it is activated.
				b.gameObject.AddComponent<UISprite>().color = new Color(0.8f, 0.8f, 0.8f);
				b.gameObject.AddComponent<UIButton>();
				b.type = type;
			}));
	}

	// The picker's strip: every row one colour, hue rising from bottom to top.
	static Texture2D Strip(int width, int height)
	{
		var texture = new Texture2D(width, height);
		// Hue is 360 × y / height. For a height of 200, row 0 is hue 0, row 100 is 180 and the top
		// row 199 is 358.2, so 360 is never reached.
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
				texture.SetPixel(x, y, new ColorHSV(360f * y / height, 1f, 1f).ToColor());
		return texture;
	}

	static ProceduralMaterial Material(params (string name, string[] options)[] enums)
	{
		// Each pair becomes one description, with name and label both set to the pair's name.
		// Passing no pairs gives a material with no descriptions.
		return new ProceduralMaterial(Array.ConvertAll(enums, e => new ProceduralPropertyDescription { name = e.name, label = e.name, enumOptions = e.options }));
	}

	static ProceduralMaterial Renderer(string name, Transform parent, ProceduralMaterial material)
	{
		// The same material object is returned so the caller can keep a reference to it.
		Go(name, parent).AddComponent<MeshRenderer>().sharedMaterial = material;
		return material;
	}

	static GameObject Go(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		// With no parent, the object stays at the root of the scene.
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	// A component whose Awake reads its inspector fields: added inactive, set, then activated.
	static T Add<T>(string name, Action<T> set) where T : Component
	{
		return Add(Go(name), set);
	}

	static T Add<T>(GameObject go, Action<T> set) where T : Component
	{
		// The earlier active state is restored rather than forced on, so an object that was
		// inactive stays inactive after set runs.
		bool active = go.activeSelf;
		go.SetActive(false);
		T component = go.AddComponent<T>();
		set(component);
		go.SetActive(active);
		return component;
	}

	/// <summary>
	/// Each control is a root object named after the control, not parented to the GUI that
	/// references it.
	/// </summary>
	static UIButton Button(string name) { return Go(name).AddComponent<UIButton>(); }
	static UILabel Label(string name) { return Go(name).AddComponent<UILabel>(); }
	static UISlider Slider(string name) { return Go(name).AddComponent<UISlider>(); }

	static GameObject Bar(string name)
	{
		GameObject bar = Go(name);
		// There are thirty ticks, Tick0 to Tick29, as many as the thirty upgrade costs
		// MoneyManager computes.
		for (int i = 0; i < 30; i++) Go("Tick" + i, bar.transform);
		return bar;
	}
}
