// Menus, settings, home screen, store and splash, each started as the game starts it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for every test, so the constructor and Dispose bracket each test
/// with ResetStatics. The lists and values it clears are statics that outlive any one scene.
/// </summary>
public class MenuTests : GameTest, IDisposable
{
	public MenuTests()
	{
		// Statics are reset before the test as well as after it, so leftovers from an earlier run
		// cannot shift indices or reroute hosts here.
		ResetStatics();
	}

	void IDisposable.Dispose()
	{
		// The unqualified Dispose() here is the inherited one, not this explicit interface method,
		// so it does not recurse. It runs first, and the statics are cleared after it.
		Dispose();
		ResetStatics();
	}

	// Static state the menus leave behind: the shared button lists, the hosts table, the screen and listener.
	static void ResetStatics()
	{
		// Both button lists are static and filled as elements wake. The camera toggle tests index
		// CameraSettingsElement.buttons from 0, so stale entries would shift every index.
		CameraSettingsElement.buttons.Clear();
		SettingsButton.buttons.Clear();
		// The store test maps a host to the loopback server. That mapping must not reach the
		// no-internet test, which relies on the check getting no answer.
		WWW.hosts.Clear();
		// 1280x720 is the baseline the graphics test scales from: Low resolution gives 853x480,
		// two thirds of each side with the width 853.3 truncated.
		Screen.SetResolution(1280, 720, true);
		// The rev splash test leaves the listener volume at 0.
		AudioListener.volume = 1f;
		// A fresh touch clears the pressed object that the main menu test sets before calling
		// Open().
		UICamera.currentTouch = new UICamera.MouseOrTouch();
	}

	// ---- scene-building helpers ----

	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		// The object is created at the root and then given its active flag and parent. While it is
		// inactive, no component added to it runs Awake until SetActive(true).
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		// Used where fields can be set after Awake, since the object is active at once.
		return Go(name, parent).AddComponent<T>();
	}

	// Inspector fields set before Awake: built inactive, then switched on.
	static T Build<T>(string name, Action<T> set) where T : Component
	{
		// The object is inactive at creation, so AddComponent defers Awake and OnEnable. set fills
		// inspector fields and child objects first, and SetActive(true) then wakes the component
		// with them in place; Rig's transforms, for example, exist before MenuCameras wakes.
		GameObject go = Go(name, null, false);
		T c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}

	// A prefab is an asset outside the scene: its scripts wake only in the copies.
	static Transform Prefabs()
	{
		// Never activated, and each call makes a separate root.
		return Go("Prefabs", null, false).transform;
	}

	// A GUI whose UIButton/UISlider/UIGrid fields each get their own child control, as the scene wires them.
	static T Wired<T>(string name) where T : Component
	{
		return Build<T>(name, gui =>
		{
			// GetFields with no flags returns public fields only. A field is filled only when its
			// type derives from UIWidgetContainer and it is still null, so values already set are
			// kept. Each new control is a child named after its field; socialGrid, for example, is
			// the child that Store later parents the social button under.
			foreach (FieldInfo f in typeof(T).GetFields())
				if (typeof(UIWidgetContainer).IsAssignableFrom(f.FieldType) && f.GetValue(gui) == null)
					f.SetValue(gui, Go(f.Name, gui.transform).AddComponent(f.FieldType));
		});
	}

	static void Frames(float seconds, float dt = 0.02f)
	{
		// The frame count is seconds / dt, rounded: Frames(0.5f) runs 25 frames of 0.02 s, and
		// Frames(10f, 0.05f) runs 200. Rounding rather than truncating stops a float quotient just
		// under a whole number from losing a frame.
		Engine.RunFrames((int)Math.Round(seconds / dt), dt);
	}

	static string Logged(Action action)
	{
		// Console output goes to a StringWriter. The finally restores the old writer even if
		// action throws, so later output prints normally. The analytics tests read these lines to
		// see which event was reported.
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}

	static MenuCameras Rig()
	{
		// Horiz, Vert, Zoom and Cam nest so that each rotation applies on top of the one above it.
		// Target sits beside Horiz under the rig root. All of them exist before MenuCameras wakes.
		return Build<MenuCameras>("MenuCameras", m =>
		{
			m.horizRotation = Go("Horiz", m.transform).transform;
			m.vertRotation = Go("Vert", m.horizRotation).transform;
			m.zoom = Go("Zoom", m.vertRotation).transform;
			m.cam = Go("Cam", m.zoom).transform;
			m.target = Go("Target", m.transform).transform;
		});
	}

	// The garage's truck at its least: a slave with a drivetrain and one suspension each end,
	// the master that selects it, and the main menu it sits in.
	static TruckMainSlave Truck(string name = "XJay")
	{
		// The truck object stays inactive until its Drivetrain child and both suspensions are
		// attached, so TruckMainSlave wakes with them in place.
		GameObject go = Go(name, null, false);
		Add<Drivetrain>("Drivetrain", go.transform);
		TruckMainSlave slave = go.AddComponent<TruckMainSlave>();
		slave.frontSuspensions.Add(Suspension(go.transform));
		slave.rearSuspensions.Add(Suspension(go.transform));
		go.SetActive(true);
		// The main menu and the master are added after the slave is active, and the master's
		// selectedTruck points at it. The default name XJay matches the statistics test's saved
		// key XJayStatistics.
		Add<MainMenuButtons>("MainMenu");
		Add<TruckMainMaster>("TruckMainMaster").selectedTruck = slave;
		return slave;
	}

	static SuspensionModel Suspension(Transform truck)
	{
		// Each suspension offers a single lift and width of 0, plus one joint whose
		// ConfigurableJoint is added on the joint's own object.
		SuspensionModel s = Add<SuspensionModel>("Suspension", truck);
		s.suspensionOptions.lifts.Add(0);
		s.suspensionOptions.widths.Add(0);
		SuspensionJoint joint = Add<SuspensionJoint>("Joint", s.transform);
		joint.configurableJoint = joint.gameObject.AddComponent<ConfigurableJoint>();
		s.suspensionJoints.Add(joint);
		return s;
	}

	static SoundSettingsGUI Sounds()
	{
		// MenuSounds is built first with its inspector volumes: music 0.5, click 0.8, woosh 0.6
		// and iap 0.9. The sound test expects each of these multiplied by the menu volume.
		Build<MenuSounds>("MenuSounds", m =>
		{
			m.menuMusic = Add<AudioSource>("Music", m.transform);
			m.menuMusicVolume = 0.5f;
			m.clicks.Add(new AudioClip("click", 0.2f));
			m.clickVolume = 0.8f;
			m.wooshes.Add(new AudioClip("woosh", 0.4f));
			m.wooshVolume = 0.6f;
			m.iap = new AudioClip("iap", 1f);
			m.iapVolume = 0.9f;
		});
		// GameplaySounds has its own iap clip at 0.7, which the sound test expects scaled by the
		// environment slider.
		GameplaySounds play = Add<GameplaySounds>("GameplaySounds");
		play.iap = new AudioClip("iap", 1f);
		play.iapVolume = 0.7f;
		// The sliders' onChange delegates are registered before SoundSettingsGUI wakes. Setting a
		// slider's value later therefore calls TruckSlider, EnvironmentSlider or MenuSlider.
		return Build<SoundSettingsGUI>("SoundSettings", s =>
		{
			s.truckSlider = Add<UISlider>("Truck", s.transform);
			s.environmentSlider = Add<UISlider>("Environment", s.transform);
			s.menuSlider = Add<UISlider>("Menu", s.transform);
			s.truckSlider.onChange.Add(new EventDelegate(s.TruckSlider));
			s.environmentSlider.onChange.Add(new EventDelegate(s.EnvironmentSlider));
			s.menuSlider.onChange.Add(new EventDelegate(s.MenuSlider));
		});
	}

	static string PatchUrl
	{
		// The patch is read as a local file from an UpdateServer folder in the test output
		// directory.
		get { return "file://" + AppContext.BaseDirectory + "UpdateServer/patch.json"; }
	}

	static UpdateManager Updater(string url)
	{
		// These inspector values are what the patch tests expect to survive a missing or bad
		// patch: adMoney 50, levelCost[1] 100, and powertrain pricing from startingMoney 1000,
		// multiplier 1, addition 0 and a linear curve, which puts the last of 30 steps at 1000.
		UpdateManager u = Add<UpdateManager>("UpdateManager");
		u.mainUpdateURL = url;
		// News strings and URLs are parallel arrays. Entries 1 and 3 are empty, and without a
		// patch the tests expect those two buttons hidden and entry 2's text shown.
		u.newsString = new[] { "Inspector news", "", "Third story", "" };
		u.newsUrl = new[] { "http://127.0.0.1/a", "", "http://127.0.0.1/c", "" };
		u.adMoney = 50;
		u.sponsorClickMoney = 75;
		u.levelCost = new[] { 0, 100 };
		u.powertrainPricing = new PowertrainUpgradePricing { steps = 30, startingMoney = 1000, multiplier = 1, addition = 0 };
		u.powertrainPricingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		return u;
	}

	static NewsButtonsGUI News()
	{
		// Four story buttons, each with a content label, sit under the grid in the order
		// newsButtons lists them, one per inspector news entry.
		return Build<NewsButtonsGUI>("News", n =>
		{
			n.grid = Add<UIGrid>("Grid", n.transform);
			n.newsButtons = new List<NewsButton>();
			for (int i = 0; i < 4; i++)
			{
				NewsButton b = Add<NewsButton>("Story" + i, n.grid.transform);
				b.content = Add<UILabel>("Text", b.transform);
				n.newsButtons.Add(b);
			}
		});
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance)
	{
		// Straight-line distance, so the tolerance bounds the whole offset rather than each axis.
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
	}

	static void Near(Color expected, Color actual)
	{
		// Sums the absolute red, green and blue differences; alpha is not compared.
		Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) < 0.01f, "expected " + expected + ", got " + actual);
	}

	// ---- main menu ----

	static MainMenuItem MenuItem(string name, Color color, int width)
	{
		// The sprite's starting color and size matter: ColorChanged is expected to tint relative
		// to the color, and the selection frame sizes itself from width and height.
		GameObject go = Go(name);
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.color = color;
		sprite.width = width;
		sprite.height = 40;
		go.AddComponent<UIButton>();
		go.AddComponent<ColorMainMenuParts>();
		// The Panel child's TweenPosition targets (0,100,0) and starts disabled. Opening an item
		// is expected to slide its panel there, and closing it to bring the panel back to zero.
		TweenPosition tween = Add<TweenPosition>("Panel", go.transform);
		tween.to = new Vector3(0, 100, 0);
		tween.enabled = false;
		// The controls object is a separate root, not a child, so its activeSelf reflects only
		// what UIOnScreenControls does to it.
		go.AddComponent<UIOnScreenControls>().controls.Add(Go(name + "Controls"));
		return go.AddComponent<MainMenuItem>();
	}

	/// <summary>
	/// Home is opened and then Garage, with 0.5 s after each. Only the garage panel ends at
	/// (0,100,0), its controls and first group are on, and the selection frame has moved under it.
	/// Width 100 becomes 115 and height 40 becomes 55, fifteen more each way.
	/// </summary>
	[Fact]
	public void MainMenuOpensOneItemPlacesTheSelectionAndRecolours()
	{
		MainMenuItem garage = MenuItem("Garage", new Color(0.5f, 0.5f, 0.5f), 100);
		MainMenuItem home = MenuItem("Home", Color.white, 60);
		MainMenuItems items = Add<MainMenuItems>("Items");
		items.items = new List<MainMenuItem> { garage, home };
		UIGroupOnScreenControls groups = garage.gameObject.AddComponent<UIGroupOnScreenControls>();
		groups.groups.AddRange(new[] { Go("Paint"), Go("Parts") });
		GameObject selection = Go("Selected");
		selection.AddComponent<UISprite>();
		selection.AddComponent<SelectedMenuItem>();
		// One frame lets every component wake and start before any Open call.
		Engine.RunFrame(0.02f);

		home.Open("Home");
		Frames(0.5f);
		garage.Open("Garage");
		Frames(0.5f);
		Near(new Vector3(0, 100, 0), garage.transform.Find("Panel").localPosition, 0.001f);
		Near(Vector3.zero, home.transform.Find("Panel").localPosition, 0.001f);
		Assert.False(home.GetComponent<UIOnScreenControls>().controls[0].activeSelf);
		Assert.True(garage.GetComponent<UIOnScreenControls>().controls[0].activeSelf);
		Assert.True(groups.groups[0].activeSelf && !groups.groups[1].activeSelf);
		Assert.Same(garage.transform, selection.transform.parent);
		Assert.Equal(115, selection.GetComponent<UISprite>().width);
		Assert.Equal(55, selection.GetComponent<UISprite>().height);

		// The parameterless Open is expected to act on the pressed object of the current touch,
		// here the home item. That also closes garage and hides its groups.
		UICamera.currentTouch.pressed = home.gameObject;
		home.Open();
		Frames(0.5f);
		Near(new Vector3(0, 100, 0), home.transform.Find("Panel").localPosition, 0.001f);
		Near(Vector3.zero, garage.transform.Find("Panel").localPosition, 0.001f);
		Assert.Same(home.transform, selection.transform.parent);
		Assert.False(groups.groups[0].activeSelf || garage.GetComponent<UIOnScreenControls>().controls[0].activeSelf);

		// The new color is scaled by each item's starting color. Garage's grey 0.5 gives (1,0.5,0)
		// × 0.5 = (0.5,0.25,0) on both the sprite and the hover color, while white home takes
		// (1,0.5,0) unchanged.
		items.ColorChanged(new Color(1f, 0.5f, 0f));
		Near(new Color(0.5f, 0.25f, 0f), garage.GetComponent<UISprite>().color);
		Near(new Color(0.5f, 0.25f, 0f), garage.GetComponent<UIButton>().hover);
		Near(new Color(1f, 0.5f, 0f), home.GetComponent<UISprite>().color);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- menu cameras ----

	[Fact]
	public void MenuCameraPressBlendsTheRigToTheNamedView()
	{
		// A truck named XJay is present before Load. Pressing the Paint element is expected to
		// blend the rig within 3 s to a target at (0,1,0), a horizontal turn of about 55 to 60
		// degrees and a zoom depth between -6 and -5.5.
		Add<TruckMainSlave>("XJay");
		MenuCameras rig = Rig();
		rig.Load();
		Add<MenuCameraElement>("Paint").cameraName = "Paint";
		Engine.RunFrame(0.02f);

		// SendMessage invokes the element's OnPress handler as a UI press would.
		GameObject.Find("Paint").SendMessage("OnPress", true);
		Frames(3f);
		Assert.True(Vector3.Distance(rig.target.localPosition, new Vector3(0, 1, 0)) <= 0.05f);
		Assert.InRange(rig.horizRotation.localEulerAngles.y, 55f, 60.01f);
		Assert.InRange(rig.zoom.localPosition.z, -6f, -5.5f);

		// Within a second, MenuSmoothCamera is expected to face the rig target. MenuHomeCamera,
		// starting at (50,12,0), is expected to have moved below y 9.95 and below x 49.
		MenuSmoothCamera look = Add<MenuSmoothCamera>("LookCam");
		look.transform.position = new Vector3(0, 5, -10);
		look.target = rig.target;
		MenuHomeCamera drift = Add<MenuHomeCamera>("HomeCam");
		drift.transform.position = new Vector3(50, 12, 0);
		Frames(1f);
		Near((rig.target.position - look.transform.position).normalized, look.transform.forward, 0.001f);
		Assert.True(drift.transform.position.y < 9.95f);
		Assert.True(drift.transform.position.x < 49f);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Bays sit at x 20, 12 and 4, with the side camera on the first. A -400 pixel drag moves it to
	/// x 15. On release it snaps, within two frames, to the nearest bay: 12, which is 3 away
	/// against 5 for bay 20.
	/// </summary>
	[Fact]
	public void GarageDragSnapsToTheNearestBayAndRampsKeepTheirCooldown()
	{
		Camera side = Add<Camera>("SideCamera");
		side.transform.position = new Vector3(20, 1, 0);
		GarageDragCamera drag = Add<GarageDragCamera>("Inventory");
		drag.draggableCamera = side;
		drag.centerOfBays = new List<Transform>();
		foreach (float x in new[] { 20f, 12f, 4f })
		{
			Transform bay = Go("Bay").transform;
			bay.position = new Vector3(x, 0, 0);
			drag.centerOfBays.Add(bay);
		}
		drag.endsBuffer = 2;
		Engine.RunFrame(0.02f);
		drag.SendMessage("OnDrag", new Vector2(-400, 0));
		Assert.Equal(15f, side.transform.position.x, 3);
		drag.SendMessage("OnPress", false);
		Engine.RunFrames(2, 0.02f);
		Assert.Equal(12f, side.transform.position.x, 3);

		// The truck, suspension GUI and rig are built before FlexyRamps wakes. The ramps are
		// expected hidden at first and placed at the rig's position (3,0,7).
		Truck();
		Wired<SuspensionSelectionGUI>("SuspensionGUI");
		MenuCameras rig = Rig();
		rig.transform.position = new Vector3(3, 0, 7);
		FlexyRamps ramps = Build<FlexyRamps>("FlexyRamps", r =>
		{
			r.button = Add<UIButton>("RampsButton");
			r.xGraphic = Go("X");
			r.ramps = Go("Ramps");
		});
		Frames(0.1f);
		Assert.False(ramps.ramps.activeSelf);
		Near(rig.transform.position, ramps.ramps.transform.position, 0.001f);
		// Clicks land at 0.1 s, 0.6 s and 1.2 s. The first shows the ramps and hides the X
		// graphic. The second, 0.5 s later, leaves them shown. The third, 0.6 s after that, hides
		// them.
		ramps.button.SendMessage("OnClick");
		Assert.True(ramps.ramps.activeSelf);
		Assert.False(ramps.xGraphic.activeSelf);
		Frames(0.5f);
		ramps.button.SendMessage("OnClick");
		Assert.True(ramps.ramps.activeSelf);
		Frames(0.6f);
		ramps.button.SendMessage("OnClick");
		Assert.False(ramps.ramps.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- camera tool ----

	[Fact]
	public void CameraToolKeysTurnTheRigAndTheSaveDialogStoresANamedView()
	{
		// A GUID in the truck name gives each run its own folder under Resources. The finally
		// deletes that folder even when an assertion fails.
		string truck = "Scratch" + Guid.NewGuid().ToString("N");
		string folder = Path.Combine(Application.dataPath, "Resources", truck);
		try
		{
			Add<TruckMainSlave>(truck);
			MenuCameraTool tool = Build<MenuCameraTool>("CameraTool", t =>
			{
				t.horizRotation = Go("Horiz", t.transform).transform;
				t.vertRotation = Go("Vert", t.horizRotation).transform;
				t.zoom = Go("Zoom", t.vertRotation).transform;
				t.cam = Go("Cam", t.zoom).transform;
				t.cam.gameObject.AddComponent<LineRenderer>();
				t.target = Go("Target", t.transform).transform;
				t.rotationSpeed = 2;
				t.zoomSpeed = 0.5f;
			});
			// Holding C for one frame is checked only for not throwing.
			Frames(0.6f);
			Input.SetKey(KeyCode.C, true);
			Engine.RunFrame(0.02f);
			Assert.Empty(Engine.Exceptions);
			Input.SetKey(KeyCode.C, false);
			// Holding A for five 0.02 s frames with rotationSpeed 2 is expected to turn the
			// horizontal pivot to 10 degrees.
			Input.SetKey(KeyCode.A, true);
			Engine.RunFrames(5, 0.02f);
			Input.SetKey(KeyCode.A, false);
			Assert.Equal(10f, tool.horizRotation.localEulerAngles.y, 2);

			// After X is held for a frame, the test types a name and presses Save, expecting
			// views.txt in the truck's folder.
			Input.SetKey(KeyCode.X, true);
			Engine.RunFrame(0.02f);
			GUI.TypeText("Front");
			GUI.PressButton("Save");
			Engine.RunFrame(0.02f);
			Assert.True(File.Exists(Path.Combine(folder, "views.txt")));

			// The in-memory view is renamed so the test can see that Load rereads the file. Load
			// is expected to replace the list with the single saved view, named Front and at 10
			// degrees, rather than append to it.
			tool.views[0].ViewName = "Changed";
			tool.Load();
			Assert.Single(tool.views);
			Assert.Equal("Front", tool.views[0].ViewName);
			Assert.Equal(10f, tool.views[0].HorizontalRotation.y, 2);
			// A separate MenuCameras rig for the same truck loads the same view, so the tool and
			// the menu read one file.
			MenuCameras rig = Rig();
			rig.Load();
			Assert.Equal("Front", rig.views[0].ViewName);
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}

	// ---- graphics settings ----

	static CellBaker Cell(string name)
	{
		// Each cell has high, low and fill children, which the terrain setting switches.
		CellBaker cell = Add<CellBaker>(name);
		cell.high = Go("High", cell.transform);
		cell.low = Go("Low", cell.transform);
		cell.fill = Go("Fill", cell.transform);
		return cell;
	}

	static GraphicsSettingsElement Setting(GraphicsSettingsType type)
	{
		// The element is named after its setting type and has a label child for its current text.
		return Build<GraphicsSettingsElement>(type.ToString(), e =>
		{
			e.graphicsType = type;
			e.label = Add<UILabel>("Label", e.transform);
		});
	}

	/// <summary>
	/// Terrain and resolution saved at 3 read back as Max, while shadows, texture size and fps show
	/// On, High and 30. One tap each steps to the next value: Max wraps to Low, On goes to Off,
	/// High to Max and 30 to 60.
	/// </summary>
	[Fact]
	public void GraphicsSettingsComeBackFromTheSaveAndCycleOnTaps()
	{
		SaveManager.SetFirstPlay(0);
		SaveManager.SaveTerrainDetail(3);
		SaveManager.SaveResolutionDetail(3);
		Add<LevelManager>("LevelManager");
		CellBaker other = Cell("B");
		// Terrain at Low is expected to set HighLowWithNoFill, leaving only each cell's low child
		// on, as checked on cell B.
		Build<GridBaker>("Grid", g => g.cellBakers.AddRange(new[] { Cell("A"), other }));
		Add<GraphicsSettingsGUI>("GraphicsSettings");
		GraphicsSettingsElement[] settings =
		{
			Setting(GraphicsSettingsType.Terrain), Setting(GraphicsSettingsType.Shadows),
			Setting(GraphicsSettingsType.TextureSize), Setting(GraphicsSettingsType.Resolution), Setting(GraphicsSettingsType.FPS)
		};
		Frames(0.6f);
		Assert.Equal(new[] { "Max", "On", "High", "Max", "30" }, Array.ConvertAll(settings, s => s.label.text));
		Assert.Equal(LevelManager.TypeOfLevelDisplay.High, LevelManager.Instance.typeOfLevelDisplay);
		// Shadow distance is 15 when shadows are on and 0 when off. masterTextureLimit is 1 at
		// High and 0 at Max, and 0 means full-size textures.
		Assert.Equal(15f, QualitySettings.shadowDistance);
		Assert.Equal(1, QualitySettings.masterTextureLimit);

		foreach (GraphicsSettingsElement s in settings) s.SendMessage("OnPress", true);
		Assert.Equal(new[] { "Low", "Off", "Max", "Low", "60" }, Array.ConvertAll(settings, s => s.label.text));
		Assert.Equal(LevelManager.TypeOfLevelDisplay.HighLowWithNoFill, LevelManager.Instance.typeOfLevelDisplay);
		Assert.True(other.low.activeSelf && !other.high.activeSelf && !other.fill.activeSelf);
		Assert.Equal(0f, QualitySettings.shadowDistance);
		Assert.Equal(0, QualitySettings.masterTextureLimit);
		// Low resolution from the 1280x720 baseline gives 853x480. The saved values become terrain
		// 0, shadows 0, texture 3, resolution 0 and fps 60.
		Assert.Equal(853, Screen.width);
		Assert.Equal(480, Screen.height);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(new[] { 0, 0, 3, 0, 60 }, new[] { SaveManager.LoadTerrainDetail(), SaveManager.LoadShadowDetail(), SaveManager.LoadTextureDetail(), SaveManager.LoadResolutionDetail(), SaveManager.LoadFPS() });
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// The first run at 20 fps is expected to drop resolution to Low and shadows to Off, saving 0
	/// for both. Two taps on resolution and one on shadows give High and On. After Restart, the
	/// same slow run brings back those saved choices, 2 and 1, instead of dropping them again.
	/// </summary>
	[Fact]
	public void OnASlowDeviceOnlyTheFirstPlayDropsResolutionAndShadows()
	{
		GraphicsSettingsElement[] settings = SlowDeviceGraphics();
		Assert.Equal(new[] { "Low", "Off" }, Array.ConvertAll(settings, s => s.label.text));
		Assert.Equal(new[] { 0, 0 }, new[] { SaveManager.LoadResolutionDetail(), SaveManager.LoadShadowDetail() });
		settings[0].SendMessage("OnPress", true);
		settings[0].SendMessage("OnPress", true);
		settings[1].SendMessage("OnPress", true);

		Restart();
		settings = SlowDeviceGraphics();
		Assert.Equal(new[] { "High", "On" }, Array.ConvertAll(settings, s => s.label.text));
		Assert.Equal(new[] { 2, 1 }, new[] { SaveManager.LoadResolutionDetail(), SaveManager.LoadShadowDetail() });
		Assert.Empty(Engine.Exceptions);
	}

	// A level start at 20 fps, run past the first play's fps checks (12 s, the level load, then 2 s and 4 s).
	GraphicsSettingsElement[] SlowDeviceGraphics()
	{
		// 400 frames × 0.05 s is 20 s at 20 fps, which NGUIfps measures from the frame time.
		Add<SetupLevel>("SetupLevel").isLevelLoaded = true;
		Add<UILabel>("Fps").gameObject.AddComponent<NGUIfps>();
		Add<GraphicsSettingsGUI>("GraphicsSettings");
		GraphicsSettingsElement[] settings = { Setting(GraphicsSettingsType.Resolution), Setting(GraphicsSettingsType.Shadows) };
		for (int i = 0; i < 400; i++) Engine.RunFrame(0.05f);
		return settings;
	}

	// ---- sound ----

	[Fact]
	public void SoundSlidersSaveTheVolumesThatTheMenuAndGameplaySoundsPlayAt()
	{
		// The saved menu volume 0.5 times the inspector music volume 0.5 puts the music at 0.25
		// once MenuSounds wakes.
		SaveManager.SaveVolumeMenu(0.5f);
		Add<SoundController>("TruckSound");
		SoundSettingsGUI settings = Sounds();
		Assert.Equal(0.25f, MenuSounds.Instance.menuMusic.volume, 4);

		// Each slider saves its value. Then music is 0.5 × 0.4 = 0.2, the truck volume follows its
		// slider to 0.2, gameplay iap is 0.7 × environment 0.3 = 0.21, and menu iap is 0.9 × menu
		// 0.4 = 0.36.
		settings.menuSlider.value = 0.4f;
		settings.environmentSlider.value = 0.3f;
		settings.truckSlider.value = 0.2f;
		Assert.Equal(new[] { 0.4f, 0.3f, 0.2f }, new[] { SaveManager.LoadVolumeMenu(), SaveManager.LoadVolumeEnvironment(), SaveManager.LoadVolumeTruck() });
		Assert.Equal(0.2f, MenuSounds.Instance.menuMusic.volume, 4);
		Assert.Equal(0.2f, SoundController.Instance.truckVolume, 4);
		GameplaySounds.Instance.PlayIap();
		Assert.Equal(0.21f, GameplaySounds.Instance.source.volume, 4);
		MenuSounds.Instance.PlayIap();
		Assert.Equal(0.36f, MenuSounds.Instance.effectsSource.volume, 4);

		// Click and woosh are expected to play on their own AudioSources on MenuSounds, found here
		// by clip name, at 0.8 × 0.4 = 0.32 and 0.6 × 0.4 = 0.24.
		Add<MenuSoundsElement>("Button").soundType = MenuSoundType.Click;
		Add<MenuSoundsElement>("Tab").soundType = MenuSoundType.Woosh;
		GameObject.Find("Button").SendMessage("OnPress", true);
		GameObject.Find("Tab").SendMessage("OnPress", true);
		AudioSource[] sources = MenuSounds.Instance.GetComponents<AudioSource>();
		AudioSource click = Array.Find(sources, a => a.clip != null && a.clip.name == "click");
		AudioSource woosh = Array.Find(sources, a => a.clip != null && a.clip.name == "woosh");
		Assert.True(click.isPlaying && woosh.isPlaying);
		Assert.Equal(0.32f, click.volume, 4);
		Assert.Equal(0.24f, woosh.volume, 4);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// The current culture uses a comma for decimals and a dot for grouping. Sfx 0.5 and metric
	/// units saved under it are expected back unchanged after Restart, with music at its default of
	/// 1. The finally restores the culture so other tests parse and format numbers as before.
	/// </summary>
	[Fact]
	public void SettingsSavedWhereTheDecimalSeparatorIsACommaComeBackTheSame()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Settings settings = new Settings();
			settings.SetUnits((int)UnitsOfMeasure.SystemOfUnits.Metric);
			settings.SetSfx(0.5f);
			Restart();
			settings = SaveManager.LoadSettings();
			Assert.Equal(new[] { 0.5f, 1f }, new[] { settings.GetSfx(), settings.GetMusic() });
			Assert.Equal(UnitsOfMeasure.SystemOfUnits.Metric, settings.GetUnits());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	// ---- camera toggles ----

	static CameraSettingsGUI CameraToggles(int count = 3)
	{
		// The button template sits under an inactive prefab root, so only its clones wake. The GUI
		// is expected to clone one button per camera into the grid, with active labels white and
		// inactive labels red.
		GameObject prefab = Go("CameraButton", Prefabs());
		prefab.AddComponent<UISprite>();
		prefab.AddComponent<UIButton>();
		Add<UILabel>("Label", prefab.transform);
		prefab.AddComponent<CameraSettingsElement>();
		return Build<CameraSettingsGUI>("CameraSettings", g =>
		{
			g.grid = Add<UIGrid>("Grid", g.transform);
			g.buttonPrefab = prefab;
			g.numberOfCameras = count;
			g.activeColorLabel = Color.white;
			g.inactiveColorLabel = Color.red;
		});
	}

	/// <summary>
	/// With nothing saved, all three cameras start on. Clone names carry a two-digit index before
	/// the prefab name.
	/// </summary>
	[Fact]
	public void CameraTogglesSaveWhichCamerasTheTruckCyclesThrough()
	{
		CameraSettingsGUI settings = CameraToggles();
		Assert.Equal("True,True,True", SaveManager.LoadActiveCameras());
		List<CameraSettingsElement> buttons = CameraSettingsElement.buttons;
		Assert.Equal(new[] { "01CameraButton(Clone)", "02CameraButton(Clone)", "03CameraButton(Clone)" }, buttons.ConvertAll(b => b.name));

		// Pressing the first two buttons turns those cameras off and saves "False,False,True".
		buttons[0].SendMessage("OnPress", true);
		buttons[1].SendMessage("OnPress", true);
		Assert.Equal("False,False,True", SaveManager.LoadActiveCameras());
		Assert.Equal(new List<bool> { false, false, true }, settings.cameraStates);
		Assert.Equal(Color.red, buttons[0].label.color);

		// TruckCameras starts at index 0. IncrementCamera is expected to skip the two disabled
		// cameras to index 2, parent the camera holder under Chase, report camera number 3 (one
		// more than the index) and deactivate the first camera.
		TruckCameras cameras = Build<TruckCameras>("TruckCameras", t =>
		{
			t.onboardCameras = Go("Onboard", t.transform).transform;
			t.offboardCameras = Go("Offboard", t.transform).transform;
			t.allCameras.Add(Go("Follow", t.onboardCameras).transform);
			t.allCameras.Add(Go("Hood", t.onboardCameras).transform);
			t.allCameras.Add(Go("Chase", t.offboardCameras).transform);
		});
		Assert.Equal(0, cameras.cameraIndex);
		cameras.IncrementCamera();
		Assert.Equal(2, cameras.cameraIndex);
		Assert.Equal("Chase", CameraManager.CameraHolder.transform.parent.name);
		Assert.Equal(3, OnScreenMessageManager.CameraNumber);
		Assert.False(cameras.allCameras[0].gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SavedCameraFlagsComeBackAndTheLastActiveCameraStaysOn()
	{
		// With "False,True,False" saved, the middle camera is the only one on. Pressing it leaves
		// it on and the save unchanged, so at least one camera stays active. Turning the first
		// camera on then lets the second go off, saving "True,False,False".
		SaveManager.SaveActiveCameras("False,True,False");
		CameraSettingsGUI settings = CameraToggles();
		List<CameraSettingsElement> buttons = CameraSettingsElement.buttons;
		Assert.Equal(new List<bool> { false, true, false }, settings.cameraStates);
		Assert.Equal(Color.red, buttons[0].label.color);

		buttons[1].SendMessage("OnPress", true);
		Assert.True(buttons[1].isCameraActive);
		Assert.Equal("False,True,False", SaveManager.LoadActiveCameras());
		buttons[0].SendMessage("OnPress", true);
		buttons[1].SendMessage("OnPress", true);
		Assert.Equal("True,False,False", SaveManager.LoadActiveCameras());
		Assert.Equal(Color.white, buttons[0].label.color);

		// The settings scene opened again, with a fourth camera since the save: it starts on.
		UnityEngine.Object.DestroyImmediate(settings.gameObject);
		// The save covers three cameras, so the fourth has no entry and starts on, giving
		// "True,False,False,True". Pressing the second button then saves all four flags.
		settings = CameraToggles(4);
		Assert.Equal(new List<bool> { true, false, false, true }, settings.cameraStates);
		CameraSettingsElement.buttons[1].SendMessage("OnPress", true);
		Assert.Equal("True,True,False,True", SaveManager.LoadActiveCameras());
		Assert.Empty(Engine.Exceptions);
	}

	// ---- settings tabs ----

	static SettingsButton Tab(string name, bool starting)
	{
		// Built inactive, so SettingsButton wakes with its sprite, background, button and a
		// separate controls root already assigned.
		return Build<SettingsButton>(name, b =>
		{
			b.sprite = b.gameObject.AddComponent<UISprite>();
			b.bg = Add<UISprite>("Bg", b.transform);
			b.button = b.gameObject.AddComponent<UIButton>();
			b.controls = Go(name + "Controls");
			b.isStartingActive = starting;
		});
	}

	[Fact]
	public void SettingsShowOneTabsControlsAtATime()
	{
		// Two frames pass before the first check that only the starting tab's controls show.
		// Pressing Sound shows only its controls, colors its sprite green and leaves the Graphics
		// button's default color red.
		SettingsGUI gui = Add<SettingsGUI>("Settings");
		gui.activeColorButton = Color.green;
		gui.inactiveColorButton = Color.red;
		SettingsButton[] tabs = { Tab("Graphics", true), Tab("Sound", false), Tab("Controls", false) };
		Engine.RunFrames(2, 0.02f);
		Assert.Equal(new[] { true, false, false }, Array.ConvertAll(tabs, t => t.controls.activeSelf));
		Assert.Equal(Color.red, tabs[1].sprite.color);

		tabs[1].SendMessage("OnPress", true);
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(tabs, t => t.controls.activeSelf));
		Assert.Equal(Color.green, tabs[1].sprite.color);
		Assert.Equal(Color.red, tabs[0].button.defaultColor);
	}

	// ---- control settings ----

	[Fact]
	public void ControlSelectionsSetTheDrivetrainAndSaveControlSettings()
	{
		TruckMainSlave truck = Truck();
		ReverseSelectionGUI reverse = Build<ReverseSelectionGUI>("Reverse", r =>
		{
			// The null control at index 0 means auto reverse has no on-screen control. Steering
			// has three selections but only two controls, so Tilt, at index 2, shows neither.
			r.menuSelections = new List<GameObject> { Go("Auto", r.transform), Go("Button", r.transform) };
			r.controls = new List<GameObject> { null, Go("ReverseButton") };
		});
		SteeringSelectionGUI steering = Build<SteeringSelectionGUI>("Steering", s =>
		{
			s.menuSelections = new List<GameObject> { Go("Wheel", s.transform), Go("Arrows", s.transform), Go("Tilt", s.transform) };
			s.controls = new List<GameObject> { Go("SteeringWheel"), Go("SteeringArrows") };
		});
		// After one frame, auto reverse is on and the reverse button is hidden. GameObject.Find
		// returns only active objects, so a null result means the button is inactive.
		Engine.RunFrame(0.02f);
		Assert.True(truck.drivetrain.autoReverse);
		Assert.False(GameObject.Find("ReverseButton") != null);

		// One reverse step and two steering steps save 1 and 2. A third steering step wraps to 0
		// and turns the wheel control back on, while the reverse choice is kept.
		reverse.IncrementReverse();
		steering.IncrementSteering();
		steering.IncrementSteering();
		Assert.False(truck.drivetrain.autoReverse);
		Assert.True(reverse.controls[1].activeSelf);
		Assert.Equal(1, SaveManager.LoadControlSettings().GetReverse());
		Assert.Equal(2, SaveManager.LoadControlSettings().GetSteering());
		Assert.Equal(new[] { false, false, true }, steering.menuSelections.ConvertAll(g => g.activeSelf).ToArray());
		Assert.False(steering.controls[0].activeSelf || steering.controls[1].activeSelf);
		steering.IncrementSteering();
		Assert.True(steering.controls[0].activeSelf);
		Assert.Equal(0, SaveManager.LoadControlSettings().GetSteering());
		Assert.Equal(1, SaveManager.LoadControlSettings().GetReverse());
		Assert.Empty(Engine.Exceptions);
	}

	// ---- statistics ----

	static void StatsRow(string name, Transform panel)
	{
		// Each row is named after a truck or Overall and holds Miles, MoneySpent and TimePlayed
		// labels, which Row reads back in that order.
		Transform row = Go(name, panel).transform;
		foreach (string label in new[] { "Miles", "MoneySpent", "TimePlayed" }) Add<UILabel>(label, row);
	}

	static string[] Row(StatisticsPanel panel, string name)
	{
		Transform row = panel.transform.Find(name);
		return Array.ConvertAll(new[] { "Miles", "MoneySpent", "TimePlayed" }, l => row.Find(l).GetComponent<UILabel>().text);
	}

	/// <summary>
	/// The saved records are loaded before the panel wakes. Distance 1609.34 shows as 1.0 in
	/// imperial and 1.6 in metric. Times 7200 and 10800 show as 2.0hrs and 3.0hrs, and money 1500
	/// shows as 1,500.
	/// </summary>
	[Fact]
	public void StatisticsShowEachTrucksAndOverallDistanceMoneyAndHours()
	{
		PlayerPrefs.SetString("XJayStatistics", "1609.34,7200,500,0");
		PlayerPrefs.SetString("OverallStatistics", "3218.68,10800,1500,0");
		SaveManager.LoadTruckStatistics("XJay");
		SaveManager.LoadOverallStatistics();
		Truck();
		LevelManager level = Add<LevelManager>("LevelManager");
		StatisticsPanel panel = Build<StatisticsPanel>("Statistics", p =>
		{
			Go("Headers", p.transform);
			StatsRow("Overall", p.transform);
			StatsRow("XJay", p.transform);
		});
		// Labels are checked after 1.1 s.
		Frames(1.1f);
		Assert.Equal(new[] { "1.0", "500", "2.0hrs" }, Row(panel, "XJay"));
		Assert.Equal(new[] { "2.0", "1,500", "3.0hrs" }, Row(panel, "Overall"));

		// Switching the level settings to metric and toggling the panel off and on is expected to
		// redraw the distances in kilometres.
		level.settings.systemOfUnits = UnitsOfMeasure.SystemOfUnits.Metric;
		panel.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
		Frames(1.1f);
		Assert.Equal("1.6", Row(panel, "XJay")[0]);
		Assert.Equal("3.2", Row(panel, "Overall")[0]);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- home screen ----

	[Fact]
	public void HomeNewsComesFromThePatchAndLinksOpenTheirUrls()
	{
		// Analytics events are checked through the console text that Logged captures.
		Add<AnalyticsManager>("Analytics");
		// One frame loads the patch. All four news buttons are then expected on, and story 2 shows
		// the patch's text in place of the inspector entry.
		Updater(PatchUrl);
		NewsButtonsGUI news = News();
		SponsorButton sponsor = Add<SponsorButton>("Sponsor");
		sponsor.sponsor = SponsorButton.Sponsor.Axial;
		sponsor.sponsorUrl = "http://127.0.0.1/sponsor";
		FindUsOnFacebookButton facebook = Add<FindUsOnFacebookButton>("Facebook");
		facebook.url = "http://127.0.0.1/facebook";
		Engine.RunFrame(0.02f);
		Assert.True(news.newsButtons.TrueForAll(b => b.gameObject.activeSelf));
		Assert.Equal("Fresh tyres in the garage", news.newsButtons[2].content.text);

		// Each press reports an analytics event and opens its URL. Application.lastOpenedURL holds
		// the most recent one.
		string log = Logged(news.newsButtons[2].PressedButton);
		Assert.Contains("Analytics NewsClicked: http://127.0.0.1/news/3", log);
		Assert.Equal("http://127.0.0.1/news/3", Application.lastOpenedURL);
		Assert.Contains("Analytics SponsorClicked: Axial", Logged(sponsor.PressedButton));
		Assert.Equal("http://127.0.0.1/sponsor", Application.lastOpenedURL);
		facebook.PressedButton();
		Assert.Equal("http://127.0.0.1/facebook", Application.lastOpenedURL);

		// HomeGUI loading and fetching text from the same patch is checked only for not throwing
		// over 1.1 s.
		HomeGUI home = Add<HomeGUI>("Home");
		home.Load();
		home.Fetch(HomeGUI.FetchType.Text, PatchUrl);
		Frames(1.1f);
		Assert.Empty(Engine.Exceptions);
	}

	static PollButtonsGUI Poll(int number)
	{
		return Build<PollButtonsGUI>("Poll" + number, p =>
		{
			p.currentPollNumber = number;
			p.question = Add<UILabel>("Question", p.transform);
			p.thankYou = Add<UILabel>("ThankYou", p.transform);
			p.pollButtons = new List<PollButton> { Add<PollButton>("VoteA", p.transform), Add<PollButton>("VoteB", p.transform) };
			// Only the first vote button carries a truck name. The analytics event pairs that name
			// with the poll number.
			p.pollButtons[0].truckName = "Bronco";
		});
	}

	[Fact]
	public void APollTakesOneVoteAndANewerPollIsOpenAgain()
	{
		// A vote saves the poll's voted state, hides the other button and shows the thank-you
		// label. A rebuilt poll 3 reads that state and opens already thanked. Poll 4 has no saved
		// vote and shows its question and buttons.
		Add<AnalyticsManager>("Analytics");
		PollButtonsGUI poll = Poll(3);
		Engine.RunFrame(0.02f);
		Assert.True(poll.question.gameObject.activeSelf && !poll.thankYou.gameObject.activeSelf);

		Assert.Contains("Analytics PollClicked: 3,Bronco", Logged(poll.pollButtons[0].PressedButton));
		Assert.True(SaveManager.GetPollVotingState(3));
		Assert.False(poll.pollButtons[1].gameObject.activeSelf);
		Assert.True(poll.thankYou.gameObject.activeSelf);

		UnityEngine.Object.DestroyImmediate(poll.gameObject);
		PollButtonsGUI again = Poll(3);
		PollButtonsGUI newer = Poll(4);
		Engine.RunFrame(0.02f);
		Assert.True(again.thankYou.gameObject.activeSelf && !again.pollButtons[0].gameObject.activeSelf);
		Assert.True(newer.question.gameObject.activeSelf && newer.pollButtons[0].gameObject.activeSelf);
	}

	[Fact]
	public void SponsorsScrollBackAndForthAndPauseWhileDragged()
	{
		SponsorsScrollViewGUI sponsors = Build<SponsorsScrollViewGUI>("Sponsors", s =>
		{
			s.gameObject.AddComponent<UIPanel>();
			s.gameObject.AddComponent<UIScrollView>().horizontalScrollBar = Add<UIProgressBar>("Bar", s.transform);
		});
		UIProgressBar bar = sponsors.GetComponent<UIScrollView>().horizontalScrollBar;
		// The highest bar value over 60 frames (1.2 s) is expected above 0.95. Two seconds later
		// the view has scrolled back below 0.1.
		float top = 0;
		for (int i = 0; i < 60; i++)
		{
			Engine.RunFrame(0.02f);
			top = Mathf.Max(top, bar.value);
		}
		Assert.True(top > 0.95f);
		Frames(2f);
		Assert.True(bar.value < 0.1f);

		// Dragging pauses the scroll, so the value set by hand stays at 0.42 for 1 s. After the
		// drag ends it still holds for 2.9 s. Within 200 more frames it resumes, staying near
		// where it was, between 0.37 and 0.47.
		sponsors.SendMessage("OnDrag", new Vector2(-30, 0));
		bar.value = 0.42f;
		Frames(1f);
		Assert.Equal(0.42f, bar.value);
		sponsors.SendMessage("OnDragEnd");
		Frames(2.9f);
		Assert.Equal(0.42f, bar.value);
		for (int i = 0; i < 200 && bar.value == 0.42f; i++) Engine.RunFrame(0.02f);
		Assert.NotEqual(0.42f, bar.value);
		Assert.InRange(bar.value, 0.37f, 0.47f);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- remote update ----

	[Fact]
	public void UpdatePatchReplacesTheInspectorValuesAndRepricesThePowertrain()
	{
		// One frame reads the patch file, and its values replace the inspector's: ads 500 instead
		// of 50, level 1 cost 25000 instead of 100. The powertrain is repriced so that index 14
		// costs 1750 and index 29 costs 3250.
		UpdateManager update = Updater(PatchUrl);
		Engine.RunFrame(0.02f);
		RealtimePatch patch = update.rlPatch;
		Assert.Equal(500, patch.adValues);
		Assert.Equal(1000, patch.sponserClickValues);
		Assert.Equal(25000, patch.levelCosts[1]);
		Assert.Equal("New trail opened in the canyon", patch.newsContent[0]);
		Assert.Equal(3500, patch.levelValues[1].secretMoneyValue);
		int[] costs = MoneyManager.GetPowertrainUpgradeCosts();
		Assert.Equal(1750, costs[14]);
		Assert.Equal(3250, costs[29]);
	}

	[Fact]
	public void AMissingOrBadPatchKeepsTheInspectorValues()
	{
		// Two cases run in turn. Index 0 writes no file, so its URL points at nothing; index 1
		// writes text that is not JSON. Each case keeps ads at 50, level cost at 100 and the last
		// powertrain cost at 1000, and the news buttons follow the inspector entries, with the two
		// blank ones hidden.
		string folder = Path.Combine(AppContext.BaseDirectory, "PatchScratch");
		Directory.CreateDirectory(folder);
		string[] bodies = { null, "<html>{ not json" };
		for (int i = 0; i < bodies.Length; i++)
		{
			string file = Path.Combine(folder, "patch" + i + ".json");
			if (bodies[i] != null) File.WriteAllText(file, bodies[i]);
			UpdateManager update = Updater("file://" + file);
			NewsButtonsGUI news = News();
			Engine.RunFrame(0.02f);
			Assert.Equal(50, update.rlPatch.adValues);
			Assert.Equal(100, update.rlPatch.levelCosts[1]);
			Assert.Equal(1000, MoneyManager.GetPowertrainUpgradeCosts()[29]);
			Assert.Equal(new[] { true, false, true, false }, news.newsButtons.ConvertAll(b => b.gameObject.activeSelf).ToArray());
			Assert.Equal("Third story", news.newsButtons[2].content.text);
			// Both objects are destroyed, so the next case starts with a new UpdateManager and
			// news set.
			UnityEngine.Object.DestroyImmediate(update.gameObject);
			UnityEngine.Object.DestroyImmediate(news.gameObject);
		}
		Directory.Delete(folder, true);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALaterReplyWithoutJsonRepricesThePowertrainFromTheInspector()
	{
		// A good patch raises the last powertrain cost to 3250. A later UpdateManager that reads a
		// non-JSON page is expected to return to the inspector pricing of 1000, not keep the
		// earlier patch's prices.
		UpdateManager update = Updater(PatchUrl);
		Engine.RunFrame(0.02f);
		Assert.Equal(3250, MoneyManager.GetPowertrainUpgradeCosts()[29]);
		UnityEngine.Object.DestroyImmediate(update.gameObject);
		string file = Path.Combine(AppContext.BaseDirectory, "maintenance.html");
		File.WriteAllText(file, "<html>Down for maintenance</html>");
		Updater("file://" + file);
		Engine.RunFrame(0.02f);
		File.Delete(file);
		Assert.Equal(1000, MoneyManager.GetPowertrainUpgradeCosts()[29]);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- store ----

	static IAPButton Iap(string name, IAPButton.IAPType type, Transform parent)
	{
		// Each store button gets cost, multiplier and currency labels, which the store fills from
		// the catalogue.
		IAPButton b = Add<IAPButton>(name, parent);
		b.iapType = type;
		b.cost = Add<UILabel>("Cost", b.transform);
		b.multiplier = Add<UILabel>("Multiplier", b.transform);
		b.currency = Add<UILabel>("Currency", b.transform);
		return b;
	}

	static InAppPurchaseGUI Store()
	{
		// The update manager, sounds, purchase, ad and analytics components are added before the
		// store, so they exist when it wakes. Wired creates the store's UI controls, including
		// socialGrid. The three prefabs sit under an inactive root, so only their clones run.
		Updater(PatchUrl);
		Sounds();
		Add<UnibillImplementation>("Unibill");
		Add<VideoAdImplementation>("Ads");
		Add<AnalyticsManager>("Analytics");
		Transform prefabs = Prefabs();
		InAppPurchaseGUI g = Wired<InAppPurchaseGUI>("Store");
		g.IapPanel = Go("Panel", g.transform);
		g.pleaseWaitMessage = Go("PleaseWait", g.transform);
		g.noInternetMessage = Go("NoInternet", g.transform);
		g.videoAdPrefab = Iap("Video", IAPButton.IAPType.VideoAd, prefabs).gameObject;
		g.currencyPrefab = Iap("Currency", IAPButton.IAPType.Currency, prefabs).gameObject;
		g.multiplierPrefab = Iap("Multiplier", IAPButton.IAPType.Multiplier, prefabs).gameObject;
		g.socialButtons.Add(Iap("MethodIAP", IAPButton.IAPType.SocialLink, g.socialGrid.transform));
		return g;
	}

	// A loopback web server answering every request, for the store's connectivity check.
	static HttpListener Server(out int port)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		// The background loop answers each request with "ok" until the listener stops. GetContext
		// throws once the listener is closed, and the catch ends the loop.
		Task.Run(() =>
		{
			while (server.IsListening)
			{
				try
				{
					HttpListenerContext c = server.GetContext();
					c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("ok"));
					c.Response.Close();
				}
				catch (Exception) { return; }
			}
		});
		return server;
	}

	static void OpenAndWait(InAppPurchaseGUI store)
	{
		// Frames run until the panel shows, for up to 500 rounds of 20 ms each, about 10 s of wall
		// time.
		store.OpenIAPs();
		for (int i = 0; i < 500 && !store.IapPanel.activeSelf; i++)
		{
			Engine.RunFrame(0.02f);
			Thread.Sleep(20); // the check waits on the network, so frames keep pace with the clock
		}
		Engine.RunFrame(0.02f);
	}

	/// <summary>
	/// Nothing maps the check's host to a local server here. Please-wait shows at once. No-internet
	/// is expected after more than 10 s and by 10.3 s, with please-wait and the panel hidden. The
	/// menu effects source is left holding the iap clip.
	/// </summary>
	[Fact]
	public void StoreWaitsForTheConnectionThenShowsNoInternet()
	{
		InAppPurchaseGUI store = Store();
		Engine.RunFrame(0.02f);
		// The store starts hidden.
		Assert.False(store.gameObject.activeSelf);
		store.OpenIAPs();
		Assert.True(store.pleaseWaitMessage.activeSelf);
		Frames(10f, 0.05f);
		Assert.False(store.noInternetMessage.activeSelf);
		Frames(0.3f, 0.05f);
		Assert.True(store.noInternetMessage.activeSelf);
		Assert.False(store.pleaseWaitMessage.activeSelf || store.IapPanel.activeSelf);
		Assert.Equal("iap", MenuSounds.Instance.effectsSource.clip.name);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Amounts are formatted with thousands separators, such as 25,000, and multipliers as x1.5 and
	/// x2.
	/// </summary>
	[Fact]
	public void StoreListsTheCatalogueAndPaysOnlyWhatIsFree()
	{
		int port;
		using (HttpListener server = Server(out port))
		{
			// The hosts table sends the connectivity check's host to the loopback server, so the
			// store finds a connection.
			WWW.hosts["google.com"] = "127.0.0.1:" + port;
			InAppPurchaseGUI store = Store();
			Engine.RunFrame(0.02f);
			bool closed = false;
			store.OpenIAPs(() => closed = true);
			OpenAndWait(store);
			Assert.True(store.IapPanel.activeSelf);
			Assert.Equal(new[] { "500", "25,000", "150,000", "400,000" }, store.currencyButtons.ConvertAll(b => b.currency.text).ToArray());
			Assert.Equal("$0.99", store.currencyButtons[1].cost.text);
			Assert.Equal(new[] { "x1.5", "x2" }, store.multiplierButtons.ConvertAll(b => b.multiplier.text).ToArray());
			Assert.Equal("10,000", store.multiplierButtons[0].currency.text);

			// Buying the fourth pack adds no money, calls the close callback passed to OpenIAPs
			// and hides the store.
			store.currencyButtons[3].Clicked();
			Assert.Equal(0, MoneyManager.CurrentMoney);
			Assert.True(closed);
			Assert.False(store.gameObject.activeSelf);

			OpenAndWait(store);
			// The social link pays 1000 once and opens its page. When the store is reopened, the
			// social button is hidden and the currency list still has four buttons rather than
			// duplicates.
			IAPButton social = store.socialButtons[0];
			Assert.True(social.gameObject.activeSelf);
			social.Clicked();
			Assert.Equal(1000, MoneyManager.CurrentMoney);
			Assert.Equal("https://www.facebook.com/example.sponsor.one", Application.lastOpenedURL);
			OpenAndWait(store);
			Assert.False(social.gameObject.activeSelf);
			Assert.Equal(4, store.currencyButtons.Count);

			bool restored = false;
			Action<bool> onRestored = ok => restored = ok;
			// The handler is detached right after the click, so it cannot fire in later tests. The
			// restore is expected to report success before the click returns.
			Unibiller.onTransactionsRestored += onRestored;
			store.restorePurchases.SendMessage("OnClick");
			Unibiller.onTransactionsRestored -= onRestored;
			Assert.True(restored);

			// The first pack adds 500, bringing money to 1500, and closes the store.
			store.currencyButtons[0].Clicked();
			Assert.Equal(1500, MoneyManager.CurrentMoney);
			Assert.False(store.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// ---- small UI ----

	[Fact]
	public void SmallWidgetsDoTheirOneThing()
	{
		// With state false, clicking deactivates every target.
		UIButtonActivate activate = Add<UIButtonActivate>("Close");
		activate.targets = new List<GameObject> { Go("PanelA"), Go("PanelB") };
		activate.state = false;
		activate.SendMessage("OnClick");
		Assert.False(activate.targets[0].activeSelf || activate.targets[1].activeSelf);

		GameObject plus = Go("Plus");
		UISprite plusSprite = plus.AddComponent<UISprite>();
		plus.AddComponent<PlusButtonFlashing>().colorChangeSpeed = 0.1f;
		UILabel fpsLabel = Add<UILabel>("Fps");
		NGUIfps fps = fpsLabel.gameObject.AddComponent<NGUIfps>();
		fps.updateInterval = 0.5f;
		// Over 200 frames of 0.025 s (5 s), the plus sprite's red channel is expected to swing by
		// more than 0.2 while staying between 0.75 and 1. At 0.025 s per frame, NGUIfps reports
		// 40.00 fps in green.
		float low = 1, high = 0;
		for (int i = 0; i < 200; i++)
		{
			Engine.RunFrame(0.025f);
			low = Mathf.Min(low, plusSprite.color.r);
			high = Mathf.Max(high, plusSprite.color.r);
		}
		Assert.True(low >= 0.75f && high <= 1f && high - low > 0.2f);
		Assert.Equal("40.00", fpsLabel.text);
		Assert.Equal(Color.green, fpsLabel.color);

		OnlineMode online = Add<OnlineMode>("Online");
		online.userMessage = Add<UIOnScreenControlTransitions>("Message");
		online.userMessage.gameObject.SetActive(false);
		online.status = Add<UIChangeLabelText>("Status");
		online.status.gameObject.AddComponent<UILabel>();
		online.status.texts.AddRange(new[] { "Connected", "Disconnected" });
		online.dontShowAgainCheck = Add<UISprite>("Check");
		// The first toggle shows the user message and goes offline. After DontShowAgain shows its
		// check, further toggles alternate the status text between Connected and Disconnected.
		online.ToggleConnection();
		Assert.True(online.userMessage.gameObject.activeSelf);
		Assert.False(online.OnlineIsConnected);
		online.DontShowAgain();
		Assert.True(online.dontShowAgainCheck.gameObject.activeSelf);
		online.ToggleConnection();
		Assert.Equal("Connected", online.status.GetComponent<UILabel>().text);
		online.ToggleConnection();
		Assert.Equal("Disconnected", online.status.GetComponent<UILabel>().text);

		// Objectives is never assigned to TurnOffGameplayGUI, yet after TurnOFf it is expected
		// off, along with the assigned gui.
		GameObject objectives = Go("Objectives");
		TurnOffGameplayGUI turnOff = Add<TurnOffGameplayGUI>("TurnOff");
		turnOff.gui = Go("GameplayGUI");
		Engine.RunFrame(0.02f);
		turnOff.TurnOFf();
		Assert.False(objectives.activeSelf || turnOff.gui.activeSelf);

		// The bar holds 30 tick sprites. Increment(0.5f) is expected to enable the first 15, up to
		// index 14. Reset hides the bar and disables the label and the ticks.
		LoadingWorld loading = Build<LoadingWorld>("Loading", l =>
		{
			l.bw = Add<UILabel>("BW", l.transform);
			l.pw = Add<UILabel>("PW", l.transform);
			l.bar = Go("Bar", l.transform);
			for (int i = 0; i < 30; i++) Add<UISprite>("Tick" + i, l.bar.transform);
		});
		Engine.RunFrame(0.02f);
		loading.Show();
		loading.Increment(0.5f);
		UISprite[] ticks = loading.bar.GetComponentsInChildren<UISprite>();
		Assert.Equal(15, Array.FindAll(ticks, t => t.enabled).Length);
		Assert.True(ticks[14].enabled && !ticks[15].enabled);
		loading.Reset();
		Assert.False(loading.bar.activeSelf || loading.bw.enabled || ticks[0].enabled);

		// Setting value is expected to fire onChange with UIPopupList.current pointing at this
		// popup, so the delegate reads the new value.
		UIPopupListAdvanced popup = Add<UIPopupListAdvanced>("Units");
		string picked = null;
		popup.onChange.Add(new EventDelegate(() => picked = UIPopupList.current.value));
		popup.value = "Metric";
		Assert.Equal("Metric", picked);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- splash ----

	static SplashLogos Logo(string name, bool active)
	{
		// Each logo has a particle component at scale 2, and the second logo starts inactive.
		GameObject go = Go(name, null, active);
		go.AddComponent<ParticlePlayground.PlaygroundParticlesC>().scale = 2f;
		return go.AddComponent<SplashLogos>();
	}

	[Fact]
	public void SplashLogosRunTheirParticlesAndLoadTheMenu()
	{
		// At 2.9 s the first logo emits without turbulence. By 3.9 s turbulence and scale have
		// risen, and by 5.9 s turbulence is at least 4 and emission has stopped. By 10 s the first
		// logo is off and the second, chained through nextParticles, is on and emitting. By 21 s
		// level 1 has loaded.
		Add<DownloadObbExample>("Obb");
		SplashLogos second = Logo("Second", false);
		SplashLogos first = Logo("First", true);
		first.loadNextParticles = true;
		first.nextParticles = second;
		ParticlePlayground.PlaygroundParticlesC particles = first.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
		Frames(2.9f);
		Assert.True(particles.emit);
		Assert.Equal(0f, particles.turbulenceStrength);
		Frames(1f);
		Assert.True(particles.turbulenceStrength > 0f && particles.scale > 2f);
		Frames(2f);
		Assert.True(particles.turbulenceStrength >= 4f);
		Assert.False(particles.emit);
		Assert.True(first.gameObject.activeSelf);
		Frames(4.1f);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(second.gameObject.activeSelf && second.GetComponent<ParticlePlayground.PlaygroundParticlesC>().emit);
		Assert.Equal(0, Application.loadedLevel);
		Frames(11f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RevSplashFadesAfterItsSoundAndLoadsTheWorld()
	{
		// The offroad sprite fades to 0 over 4 s. At 3 s the rev sound plays. At 5.4 s no level
		// has loaded and the sprite is transparent but still active. By 6.4 s level 2 is loaded,
		// both sprites are off, the loading panel is fully visible and the listener volume is 0.
		RevSplashAnimation splash = Build<RevSplashAnimation>("Splash", s =>
		{
			s.gameObject.AddComponent<UIPanel>();
			s.gameObject.AddComponent<AudioSource>().clip = new AudioClip("rev", 1f);
			s.offroad = Add<UISprite>("Offroad", s.transform).transform;
			s.rev = Add<UISprite>("Rev", s.transform).transform;
			TweenAlpha fade = s.offroad.gameObject.AddComponent<TweenAlpha>();
			fade.to = 0f;
			fade.duration = 4f;
			s.rev.gameObject.AddComponent<TweenAlpha>();
			s.loadingWorld = Add<UIPanel>("LoadingWorld");
			s.loadingWorld.alpha = 0f;
			s.loadingWorld.gameObject.AddComponent<TweenAlpha>().enabled = false;
		});
		Frames(3f);
		Assert.True(splash.audio.isPlaying);
		Frames(2.4f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(splash.offroad.gameObject.activeSelf);
		Assert.Equal(0f, splash.offroad.GetComponent<UISprite>().alpha);
		Frames(1f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.False(splash.offroad.gameObject.activeSelf || splash.rev.gameObject.activeSelf);
		Assert.Equal(1f, splash.loadingWorld.alpha);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Empty(Engine.Exceptions);
	}
}

