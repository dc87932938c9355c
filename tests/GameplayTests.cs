// Gameplay jobs: level load, objectives and races, minimap, messages, driving buttons, cameras, props and tools.
using System;
using System.Linq;
using Objectives;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its scene in code from bare GameObjects, drives it with Engine frames and
/// SendMessage calls, and checks what the game code leaves in components, statics and PlayerPrefs;
/// most end by asserting that Engine.Exceptions is empty, so an exception raised inside a frame
/// still fails the test.
/// </summary>
public class GameplayTests : GameTest
{
	/// <summary>
	/// The truck's FrontGate child is put on this layer, and the constructor gives the layer the
	/// name FrontGateCollider, so a lookup by that name and the collider Trigger sends agree.
	/// </summary>
	const int FrontLayer = 9;
	/// <summary>
	/// Set by Truck and sent by Trigger as the entering collider, so Trigger needs Truck to have
	/// run first.
	/// </summary>
	Collider front;
	TruckMainSlave truck;
	/// <summary>
	/// Set by Level; colour and collider asserts compare against its materials by reference.
	/// </summary>
	SetupLevel setup;

	/// <summary>
	/// xUnit creates a new instance for each test, so this runs before every test and clears the
	/// static race, e-brake, gear-range and statistics state an earlier test may have left.
	/// </summary>
	public GameplayTests()
	{
		LayerMask.layerNames[FrontLayer] = "FrontGateCollider";
		ObjectiveManager.currentLap = 0;
		ObjectiveManager.nextGateID = 1;
		ObjectiveManager.isGateObjectiveActive = false;
		EBrakebutton.isEbrakeEngaged = false;
		Drivetrain.gearRange = Drivetrain.GearRange.High;
		StatisticsManager.SetTruckStatistics(new Statistics());
		StatisticsManager.SetOverallStatistics(new Statistics());
		// These three are non-public statics of StatisticsManager, so reflection sets them; a name
		// that matches no field makes GetField return null and SetValue throw.
		foreach (string f in new[] { "previousOverallDistance", "previousTruckDistance", "previousTimePlayed" })
			typeof(StatisticsManager).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0f);
	}

	// Scene building: what the level scene and the truck prefab hold.
	static GameObject Go(string name, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		return g;
	}

	// A component whose inspector fields are set before Awake.
	static T Add<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
	{
		GameObject g = Go(name, parent);
		// While the object is inactive, AddComponent does not call Awake or OnEnable until
		// SetActive(true), so set can fill the fields that Awake reads; objects made by nested
		// calls inside set are woken at once.
		g.SetActive(false);
		T c = g.AddComponent<T>();
		if (set != null) set(c);
		g.SetActive(true);
		return c;
	}

	static UILabel Label(Transform parent = null) { return Add<UILabel>("label", null, parent); }
	static UIButton Button() { return Add<UIButton>("button"); }

	// A widget with the tween and play-tween its animation uses.
	static T Tweened<T>(string name = "tweened") where T : Component
	{
		T c = Add<T>(name);
		// The tween is added disabled, so it does not move the widget until something enables it.
		c.gameObject.AddComponent<TweenPosition>().enabled = false;
		c.gameObject.AddComponent<UIPlayTween>();
		return c;
	}

	/// <summary>
	/// Rounds seconds / dt to a whole frame count: 1.5 s at 0.02 is 75 frames and 4.9 s is 245, so
	/// every time in these tests is exact only to one frame.
	/// </summary>
	static void Frames(float seconds, float dt = 0.02f) { Engine.RunFrames(Mathf.RoundToInt(seconds / dt), dt); }

	void Truck(Vector3 position = default(Vector3))
	{
		// The name XJay matches the XJay prefix of the PlayerPrefs keys later tests read.
		GameObject t = Go("XJay");
		t.transform.position = position;
		t.AddComponent<Rigidbody>();
		// The Drivetrain's Awake makes it Drivetrain.instance, the one DashBoard.SetDrivetrain
		// picks up.
		t.AddComponent<Drivetrain>();
		truck = t.AddComponent<TruckMainSlave>();
		GameObject f = Go("FrontGate", t.transform);
		f.layer = FrontLayer;
		front = f.AddComponent<BoxCollider>();
		// Added after the truck exists, so selectedTruck is already set when the master wakes.
		Add<TruckMainMaster>("TruckMainMaster", m => m.selectedTruck = truck);
		// False marks gameplay; the statistics test sets it to true to show that distance stops
		// adding up in the main menu.
		Add<MainMenuButtons>("MainMenu", m => m.isInMainMenu = false);
	}

	// The level: manager with the objective counts, setup materials and the patch's level values.
	LevelManager Level(int timed = 1, int challenges = 1, int secrets = 1)
	{
		LevelManager level = Add<LevelManager>("LevelManager", l =>
		{
			// Both entries get the same count; these counts size a level's all-New save string, as
			// the state test shows with 3 timed, 1 challenge and 2 secrets.
			l.timedRacesCounts = new[] { timed, timed };
			l.challengesCounts = new[] { challenges, challenges };
			l.secretsCounts = new[] { secrets, secrets };
			// Made inside the callback so flags is set before LevelManager wakes; the race test
			// expects the flags shown at the start gate during a race and hidden after it.
			l.flags = Add<Flags>("Flags");
		});
		setup = Add<SetupLevel>("SetupLevel", s =>
		{
			// Each gate colour is its own Material instance, since the asserts tell them apart
			// with Assert.Same.
			s.whiteGate = new Material { name = "white" };
			s.greenGate = new Material { name = "green" };
			s.blueGate = new Material { name = "blue" };
			s.orangeGate = new Material { name = "orange" };
			s.redGate = new Material { name = "red" };
			s.dirt = new PhysicMaterial();
		});
		// Disabled so its Update does not run; the patch below is set on it directly.
		UpdateManager update = Add<UpdateManager>("UpdateManager", u => u.enabled = false);
		// Level1's values the tests read back: par time 60 shows as "60.00", a first timed finish
		// pays 1500, a secret 2500 and a collectable 250, so a secret and then a collectable bring
		// the money to 2750.
		update.rlPatch = new RealtimePatch { levelValues = new[] { new LevelObjectiveValues
		{
			name = "Level1", parTimes = new[] { 60f, 90f }, timedMoneyValues = new[] { 1500, 1000 },
			challengeMoneyValues = new[] { 2000, 1500 }, secretMoneyValue = 2500, collectableMoneyValue = 250
		} } };
		return level;
	}

	static T Gate<T>(Transform group, int id, int groupId, bool start = false, bool finish = false) where T : GateObjective
	{
		return Add<T>("Gate" + id, g =>
		{
			g.gateID = id;
			g.GroupID = groupId;
			// Only TimedGate is marked as a timed gate; every other type argument becomes a
			// challenge gate.
			g.gateType = typeof(T) == typeof(TimedGate) ? ObjectiveType.TimedGate : ObjectiveType.ChallengeGate;
			g.isStart = start;
			g.isFinish = finish;
			// The renderer lets tests read each gate's sharedMaterial, which carries its colour.
			g.gameObject.AddComponent<MeshRenderer>();
			g.startIcon = Add<UISprite>("icon").gameObject;
			g.objectiveNumberLabel = Label();
			TimedGate timed = g as TimedGate;
			ChallengeGate challenge = g as ChallengeGate;
			if (timed != null) { timed.moneyValueLabel = Label(); timed.parTimeLabel = Label(); }
			if (challenge != null) challenge.moneyValueLabel = Label();
		}, group);
	}

	// A race of the given gate count under one parent (gate 1 starts, the last finishes), made out of order.
	T[] Race<T>(int groupId, int count, Vector3 at) where T : GateObjective
	{
		Transform group = Go("Group" + groupId).transform;
		T[] gates = new T[count];
		// Gates are made from the last id down, so scene order is the reverse of id order; asserts
		// that expect ascending ids check that the game sorts them itself.
		for (int id = count; id >= 1; id--)
		{
			gates[id - 1] = Gate<T>(group, id, groupId, id == 1, id == count);
			// Gate n stands 50 units further along z than gate n − 1, with gate 1 at the given
			// point: Race(1, 3, (10, 0, 20)) puts the gates at z 20, 70 and 120.
			gates[id - 1].transform.position = at + Vector3.forward * 50 * (id - 1);
		}
		return gates;
	}

	static Collectable Collectable(int id) { return Add<Collectable>("Collectable" + id, c => c.singularID = id); }

	SecretCollectable Secret(int id)
	{
		SecretCollectable s = Add<SecretCollectable>("Secret" + id, c => c.singularID = id);
		s.gameObject.AddComponent<AudioSource>();
		s.gameObject.AddComponent<MeshRenderer>();
		s.gameObject.AddComponent<Goat>();
		return s;
	}

	// The gameplay HUD and managers a race, a collectable or a secret reaches.
	OnScreenMessageManager Hud()
	{
		Add<SoundSettingsGUI>("Sound", s => { s.truckSlider = Add<UISlider>("t"); s.environmentSlider = Add<UISlider>("e"); s.menuSlider = Add<UISlider>("m"); });
		Add<GameplaySounds>("GameplaySounds");
		Add<AnalyticsManager>("Analytics");
		Add<AchievementManager>("Achievements");
		Add<ObjectiveArrow>("ObjectiveArrow").gameObject.AddComponent<UIPlayTween>();
		Add<CurrentObjectiveStatsGUI>("Stats", c => { c.gates = Go("gates"); c.timer = Go("timer"); c.gatesLabel = Label(); c.timerLabel = Label(); });
		Add<Winch>("Winch");
		Add<WinchButton>("Winch", w => { w.on = Go("on"); w.off = Go("off"); });
		// The two ControlButtons are named after the ControlButtons.Reset and
		// ControlButtons.EndChallenge statics the race tests read.
		Add<ControlButtons>("Reset");
		Add<ControlButtons>("EndChallenge");
		Add<GridBaker>("Grid", g => g.cellBakers.Add(Add<CellBaker>("Cell", c => { c.high = Go("high"); c.low = Go("low"); c.fill = Go("fill"); })));
		Tweened<NextGateArrow>("NextGateArrow");
		// Gives the HUD the Minimap that the minimap test reaches as Minimap.Instance.
		Minimap();
		// Added last, so everything built above already exists when it wakes.
		return Add<OnScreenMessageManager>("Messages", m =>
		{
			m.trophyButton = Button();
			m.startRace = Tweened<UIButton>("StartRace");
			m.stopRace = Button();
			m.restartRace = Button();
			m.resumeRace = Button();
			m.mainMenuButton = Button();
			m.moneyButton = Button();
			m.multiplierButton = Button();
			m.multiplierMessageClose = Button();
			m.multiplierMessageDialog = Go("dialog");
			// Starts hidden; the messages test expects it to appear only about five seconds after
			// ShowMultiplierMessage.
			m.multiplierMessageDialog.SetActive(false);
			m.pausedRace = Add<UIOnScreenControlTransitions>("Paused").gameObject;
			m.countdown = Tweened<UILabel>("Countdown");
			m.moneyCollectedMessage = Tweened<UILabel>();
			m.multiplierMessage = Tweened<UILabel>();
			// Two parent levels, because the messages test moves both and expects the money
			// message to start from their summed local position: (1, 2, 0) + (10, 20, 0) = (11,
			// 22, 0).
			m.moneyLabel = Label(Go("p", Go("pp").transform).transform);
			m.multiplierLabel = Label(Go("p", Go("pp").transform).transform);
			m.cameraNumberLabel = Label();
		});
	}

	// The minimap with two timed, one challenge and six collectable markers.
	static Minimap Minimap()
	{
		// Builds a parent holding n markers, each a sprite with a child label and a MinimapMarker.
		Func<int, Transform> markers = n =>
		{
			Transform parent = Go("markers").transform;
			for (int i = 0; i < n; i++)
			{
				UISprite icon = Add<UISprite>("marker", null, parent);
				Label(icon.transform);
				icon.gameObject.AddComponent<MinimapMarker>();
			}
			return parent;
		};
		return Add<Minimap>("Minimap", m =>
		{
			m.timedGateParent = markers(2);
			m.challengeGateParent = markers(1);
			m.collectableParent = markers(6);
			m.remainingTimedLabel = Label();
			m.remainingChallengeLabel = Label();
			m.secretsLabel = Label();
			m.arrow = Go("arrow").transform;
			m.mapSprite = Add<UITexture>("map");
			m.slider = Add<UISlider>("opacity");
			m.panel = Add<UIPanel>("panel");
			m.mapAndMarkersPanel = Add<UIPanel>("mapPanel");
			m.uiDrag = Add<UIDragScrollView>("drag");
			m.uiDrag.gameObject.AddComponent<BoxCollider>();
			m.zoomIn = Button();
			m.zoomOut = Button();
			m.lockToArrow = Button();
			m.locked = Go("locked");
			m.unlocked = Go("unlocked");
			m.bgWithLock = Go("bgLock");
			m.bgWithNoLock = Go("bgNoLock");
			m.mapAndMarkers = Go("mapAndMarkers").transform;
			// Each state and type gets its own colour except cashed out, which the colour test
			// expects for both types.
			m.newTimedColor = Color.blue;
			m.completedTimedColor = Color.yellow;
			m.newChallengeColor = Color.green;
			m.completedChallengeColor = Color.black;
			m.cashedOutColor = Color.red;
		});
	}

	static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
	{
		// Compares by distance, not per component; the message prints both vectors with one
		// decimal through Vector3.ToString.
		Assert.True((expected - actual).magnitude < within, "expected " + expected + ", got " + actual);
	}

	/// <summary>
	/// SendMessage calls OnTriggerEnter at once with the truck's front collider, so a gate,
	/// collectable or secret reacts without any physics step.
	/// </summary>
	void Trigger(Component target) { target.SendMessage("OnTriggerEnter", front); }

	[Fact]
	public void LevelLoad_AddsMeshCollidersInBatches_ShowsProgress_ThenSetsObjectivesAndFreesTruck()
	{
		Truck();
		LevelManager level = Level();
		LoadingWorld loading = Add<LoadingWorld>("LoadingWorld", l =>
		{
			l.bw = Label();
			l.pw = Label();
			l.bar = Go("bar");
			for (int i = 0; i < 30; i++) Add<UISprite>("tick" + i, null, l.bar.transform);
		});
		level.loadingWorld = loading.gameObject;
		// Hidden here; the asserts below expect it shown before the first frame and hidden once
		// the level is loaded.
		loading.gameObject.SetActive(false);
		TimedGate[] gates = Race<TimedGate>(1, 2, Vector3.zero);
		Transform terrain = Go("Terrain").transform;
		for (int i = 0; i < 12; i++) Go("chunk" + i, terrain);
		terrain.gameObject.AddComponent<MeshColliderScheduler>();
		Func<int> lit = () => loading.bar.GetComponentsInChildren<UISprite>().Count(s => s.enabled);

		Assert.True(truck.rigidbody.isKinematic);
		Assert.True(loading.gameObject.activeSelf);
		// The terrain has 12 chunks and the bar 30 ticks; 5 colliders with 13 lit ticks after one
		// frame and 25 after two fit five chunks a frame, since 5/12 of 30 is 12.5, shown as 13,
		// and 10/12 of 30 is 25.
		Engine.RunFrame(0.02f);
		Assert.Equal(5, terrain.GetComponentsInChildren<MeshCollider>().Length);
		Assert.Equal(13, lit());
		Engine.RunFrame(0.02f);
		Assert.Equal(25, lit());
		// Up to ten more frames; the assert after the loop fails if loading has not finished by
		// then.
		for (int i = 0; i < 10 && !setup.isLevelLoaded; i++) Engine.RunFrame(0.02f);

		Assert.True(setup.isLevelLoaded);
		MeshCollider[] colliders = terrain.GetComponentsInChildren<MeshCollider>();
		Assert.Equal(12, colliders.Length);
		Assert.All(colliders, c => Assert.True(c.smoothSphereCollisions && c.sharedMaterial == setup.dirt));
		Assert.False(loading.gameObject.activeSelf);
		Assert.False(truck.rigidbody.isKinematic);
		Assert.Equal(new GateObjective[] { gates[0] }, ObjectiveManager.startTimedGates);
		Assert.False(gates[1].gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ObjectivesAtLevelStart_GroupAndSortGates_ColourFromSavedStates_ShowOneCollectableInTwo_HideDoneSecrets()
	{
		Level(2, 1, 2);
		// The save string lists timed, challenge and secret states between bars, with 0 New, 1
		// Completed and 2 CashedOut: timed race 1 is Completed (orange), race 2 CashedOut (red),
		// the challenge New (green), secret 1 Completed and secret 2 New.
		SaveManager.SaveObjectiveStates("Level1", "1,2|0|1,0");
		TimedGate[] timed1 = Race<TimedGate>(1, 3, Vector3.zero);
		TimedGate[] timed2 = Race<TimedGate>(2, 2, Vector3.right * 100);
		ChallengeGate[] challenge = Race<ChallengeGate>(1, 2, Vector3.left * 100);
		Collectable[] collectables = Enumerable.Range(1, 6).Select(Collectable).ToArray();
		// Made in id order 2, 1, so secrets[1] is secret 1, the completed one.
		SecretCollectable[] secrets = { Secret(2), Secret(1) };

		ObjectiveManager.SetObjectivesAtLevelStart();

		Assert.Equal(timed1, ObjectiveManager.TimedGates[0]);
		Assert.Equal(timed2, ObjectiveManager.TimedGates[1]);
		Assert.Equal(challenge, ObjectiveManager.ChallengeGates[0]);
		// Challenge start gates come ahead of timed ones, each kind in group order.
		Assert.Equal(new GateObjective[] { challenge[0], timed1[0], timed2[0] }, ObjectiveManager.startObjectiveGates);
		Assert.Equal(new[] { true, false, false }, timed1.Select(g => g.gameObject.activeSelf));
		Assert.All(timed1, g => Assert.Same(setup.orangeGate, g.renderer.sharedMaterial));
		Assert.All(timed2, g => Assert.Same(setup.redGate, g.renderer.sharedMaterial));
		Assert.All(challenge, g => Assert.Same(setup.greenGate, g.renderer.sharedMaterial));
		// Half of the six collectables stay active and shown, the other half inactive and hidden.
		Assert.Equal(3, collectables.Count(c => c.isActive && c.gameObject.activeSelf));
		Assert.Equal(3, collectables.Count(c => !c.isActive && !c.gameObject.activeSelf));
		Assert.False(secrets[1].gameObject.activeSelf);
		Assert.True(secrets[1].GetComponent<Goat>().isCollected);
		Assert.True(secrets[0].gameObject.activeSelf);
	}

	[Fact]
	public void ObjectiveState_SaveStringRoundTrips_NewLevelStartsFromCounts_BadEntryReadsAsNew()
	{
		Level(3, 1, 2);
		ObjectiveState fresh = new ObjectiveState();
		// Nothing is saved yet, so Level1 reads as all New, one entry per counted race and secret:
		// 3 timed, 1 challenge and 2 secrets give "0,0,0|0|0,0".
		Assert.Equal("0,0,0|0|0,0", SaveManager.LoadObjectiveStates("Level1"));
		Assert.Equal(3, fresh.timedRacesRemaining);

		// Each set is saved at once: secret 2 Completed writes 1 in the second secret slot, and
		// timed race 1 CashedOut writes 2 in the first timed slot.
		fresh.SetObjectiveState(ObjectiveType.Secret, 2, ObjectiveState.ObjectiveStates.Completed);
		fresh.SetObjectiveState(ObjectiveType.TimedGate, 1, ObjectiveState.ObjectiveStates.CashedOut);
		Assert.Equal("2,0,0|0|0,1", SaveManager.LoadObjectiveStates("Level1"));

		// The x cannot be read as a state, so race 2 is New and is written back as 0.
		SaveManager.SaveObjectiveStates("Level1", "2,x,1|1|0,1");
		ObjectiveState loaded = new ObjectiveState();
		Assert.Equal(ObjectiveState.ObjectiveStates.New, loaded.GetObjectiveState(ObjectiveType.TimedGate, 2));
		Assert.Equal(ObjectiveState.ObjectiveStates.Completed, loaded.GetObjectiveState(ObjectiveType.TimedGate, 3));
		// Cashed out counts as completed: timed 2,x,1 gives two completed and one remaining,
		// challenge 1 one completed and none remaining, secrets 0,1 one of each.
		Assert.Equal(new[] { 2, 1, 1, 0, 1, 1 }, new[] { loaded.timedRacesCompleted, loaded.timedRacesRemaining,
			loaded.challengesCompleted, loaded.challengesRemaining, loaded.secretsCompleted, loaded.secretsRemaining });
		Assert.Equal("2,0,1|1|0,1", loaded.GetSaveString());

		// Empty sections give empty lists, not count-sized ones, and the string is written back
		// unchanged.
		SaveManager.SaveObjectiveStates("Level1", "|1|");
		ObjectiveState empty = new ObjectiveState();
		Assert.Equal(new[] { 0, 1, 0 }, new[] { empty.timedRaces.Count, empty.challengesCompleted, empty.secrets.Count });
		Assert.Equal("|1|", empty.GetSaveString());
	}

	// A race level: truck, HUD and one race of three gates, its start gate asking to start on the trigger.
	T[] StartRace<T>(out OnScreenMessageManager messages, int laps = 1) where T : GateObjective
	{
		Truck();
		Level();
		messages = Hud();
		T[] gates = Race<T>(1, 3, Vector3.zero);
		// OfType skips challenge gates, which take no lap count.
		foreach (TimedGate g in gates.OfType<TimedGate>()) g.laps = laps;
		ObjectiveManager.SetObjectivesAtLevelStart();
		// One frame runs before the truck reaches the start gate, so the new components have had
		// their Start.
		Engine.RunFrame(0.02f);
		Trigger(gates[0]);
		// Reaching the start gate only offers the race; the OnClick on startRace starts it.
		Assert.True(messages.startRace.gameObject.activeSelf);
		messages.startRace.SendMessage("OnClick");
		return gates;
	}

	[Fact]
	public void StateColours_GateMaterialsAndMapMarkersFollowEachStateAndType()
	{
		Level(1, 3, 1);
		// Challenge states 0, 1 and 2 are New, Completed and CashedOut, and their finish gates
		// expect green, red and red, so a completed challenge is red like a cashed-out one; the
		// single New timed race is blue.
		SaveManager.SaveObjectiveStates("Level1", "0|0,1,2|0");
		TimedGate[] timed = Race<TimedGate>(1, 3, Vector3.zero);
		// Three challenge races in groups 1 to 3, 100 units apart along −x; index [2] is each
		// race's finish gate.
		ChallengeGate[][] challenges = Enumerable.Range(1, 3).Select(id => Race<ChallengeGate>(id, 3, Vector3.left * 100 * id)).ToArray();
		ObjectiveManager.SetObjectivesAtLevelStart();
		Assert.All(timed, g => Assert.Same(setup.blueGate, g.renderer.sharedMaterial));
		Assert.Equal(new[] { setup.greenGate, setup.redGate, setup.redGate }, challenges.Select(g => g[2].renderer.sharedMaterial));

		Minimap map = Minimap();
		// The method group as a delegate; its parameters are state, then type.
		Func<ObjectiveState.ObjectiveStates, ObjectiveType, Color> colour = map.GetMarkerColor;
		Assert.Equal(new[] { map.newTimedColor, map.newChallengeColor, map.completedTimedColor, map.completedChallengeColor, map.cashedOutColor, map.cashedOutColor },
			new[] { colour(ObjectiveState.ObjectiveStates.New, ObjectiveType.TimedGate), colour(ObjectiveState.ObjectiveStates.New, ObjectiveType.ChallengeGate),
				colour(ObjectiveState.ObjectiveStates.Completed, ObjectiveType.TimedGate), colour(ObjectiveState.ObjectiveStates.Completed, ObjectiveType.ChallengeGate),
				colour(ObjectiveState.ObjectiveStates.CashedOut, ObjectiveType.TimedGate), colour(ObjectiveState.ObjectiveStates.CashedOut, ObjectiveType.ChallengeGate) });
	}

	[Fact]
	public void TimedRace_StartsWithCountdown_IgnoresWrongGate_FinishPaysSavesCompletedAndBestTime()
	{
		OnScreenMessageManager messages;
		TimedGate[] gates = StartRace<TimedGate>(out messages);

		Assert.True(ObjectiveManager.isGateObjectiveActive);
		Assert.True(LevelManager.Instance.flags.gameObject.activeSelf);
		Assert.Equal(gates[0].transform.position, LevelManager.Instance.flags.transform.position);
		Assert.True(ObjectiveManager.nextGateArrow.gameObject.activeSelf);
		Assert.All(gates, g => Assert.True(g.gameObject.activeSelf));
		Assert.Equal("60.00", gates[0].parTimeLabel.text);
		Assert.True(ControlButtons.EndChallenge.gameObject.activeSelf);
		// After 75 frames the truck has been put 3 units above the start gate, with the e-brake on
		// and the countdown at 3.
		Frames(1.5f);
		Assert.Equal(gates[0].transform.position + Vector3.up * 3, truck.transform.position);
		Assert.True(EBrakebutton.isEbrakeEngaged);
		Assert.Equal("3", messages.countdown.text);
		// 4.5 s after the click the countdown shows GO! and the e-brake is off.
		Frames(3f);
		Assert.Equal("GO!", messages.countdown.text);
		Assert.False(EBrakebutton.isEbrakeEngaged);
		Near(gates[1].transform.position + Vector3.up * 5, ObjectiveManager.nextGateArrow.position);
		Assert.True(CurrentObjectiveStatsGUI.Instance.timer.activeSelf);

		// Gate 3 out of turn is ignored and gate 2 stays next.
		Trigger(gates[2]);
		Assert.Equal(2, ObjectiveManager.nextGateID);
		Trigger(gates[1]);
		// The passed gate turns white; the gate still ahead keeps the New timed blue.
		Assert.Same(setup.whiteGate, gates[1].renderer.sharedMaterial);
		Assert.Same(setup.blueGate, gates[2].renderer.sharedMaterial);
		Engine.RunFrame(0.02f);
		Assert.Equal("2/3", CurrentObjectiveStatsGUI.Instance.gatesLabel.text);
		// 4.52 s is every frame since the start click, 75 + 150 + 1 = 226 frames of 0.02 s, so the
		// timer counts the countdown too.
		Assert.Equal("4.52", CurrentObjectiveStatsGUI.Instance.timerLabel.text);
		Trigger(gates[2]);

		Assert.False(ObjectiveManager.isGateObjectiveActive);
		// A first finish pays the first timed value, 1500, saves race 1 as Completed and keeps
		// about the same 4.52 s as best time.
		Assert.Equal(1500, MoneyManager.CurrentMoney);
		Assert.Equal("1|0|0", SaveManager.LoadObjectiveStates("Level1"));
		Assert.InRange(SaveManager.LoadTimedRaceBestTimes("Level1", 1), 4.4f, 4.6f);
		// The start gate turns orange, the completed timed colour, and the other gates hide.
		Assert.Same(setup.orangeGate, gates[0].renderer.sharedMaterial);
		Assert.False(gates[1].gameObject.activeSelf || gates[2].gameObject.activeSelf);
		Assert.False(ControlButtons.EndChallenge.gameObject.activeSelf || LevelManager.Instance.flags.gameObject.activeSelf);
		Assert.Equal("1,500", gates[0].moneyValueLabel.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GateOrderAndLaps_WrongGatesIgnored_FinishBeforeLastLapLeadsBackToStart()
	{
		OnScreenMessageManager messages;
		TimedGate[] gates = StartRace<TimedGate>(out messages, 2);
		// With gate 2 next, gate 3 and then gate 1 are both ignored.
		Trigger(gates[2]);
		Trigger(gates[0]);
		Assert.Equal(2, ObjectiveManager.nextGateID);
		Trigger(gates[1]);
		// Finishing a lap that is not the last pays nothing and sends the race back to gate 1.
		Trigger(gates[2]);
		Assert.Equal(1, ObjectiveManager.nextGateID);
		Assert.True(ObjectiveManager.isGateObjectiveActive);
		Assert.Equal(0, MoneyManager.CurrentMoney);
		// Gate 2 is ignored while gate 1 is next; gate 1 then starts lap 2.
		Trigger(gates[1]);
		Trigger(gates[0]);
		Assert.Equal(2, ObjectiveManager.currentLap);
		Trigger(gates[1]);
		Trigger(gates[2]);
		// The second finish pays 1500 and puts currentLap back to 0.
		Assert.False(ObjectiveManager.isGateObjectiveActive);
		Assert.Equal(1500, MoneyManager.CurrentMoney);
		Assert.Equal(0, ObjectiveManager.currentLap);
	}

	[Fact]
	public void RaceControls_EndChallengePauses_ResumeRestartFromStartGate_StopEndsUnfinished()
	{
		OnScreenMessageManager messages;
		ChallengeGate[] gates = StartRace<ChallengeGate>(out messages);
		// The Reset button is hidden while a race runs and shown again once it stops.
		Assert.False(ControlButtons.Reset.gameObject.activeSelf);
		Trigger(gates[1]);

		// EndChallenge pauses with timeScale 0 and shows the paused panel; resume restores 1.
		ControlButtons.EndChallenge.SendMessage("OnPress", true);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(messages.pausedRace.activeSelf);
		messages.resumeRace.SendMessage("OnClick");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(messages.pausedRace.activeSelf);

		// After one frame the race runs again from its start: gate 2 is next once more and all
		// gates are shown.
		messages.restartRace.SendMessage("OnClick");
		Engine.RunFrame(0.02f);
		Assert.True(ObjectiveManager.isGateObjectiveActive);
		Assert.Equal(2, ObjectiveManager.nextGateID);
		Assert.All(gates, g => Assert.True(g.gameObject.activeSelf));

		// Stopping ends the race unfinished: nothing is saved, so the states stay 0|0|0, and only
		// the start gate stays shown, with the main-menu and Reset buttons.
		messages.stopRace.SendMessage("OnClick");
		Assert.False(ObjectiveManager.isGateObjectiveActive);
		Assert.False(gates[1].gameObject.activeSelf);
		Assert.True(gates[0].gameObject.activeSelf && messages.mainMenuButton.gameObject.activeSelf && ControlButtons.Reset.gameObject.activeSelf);
		Assert.Equal("0|0|0", SaveManager.LoadObjectiveStates("Level1"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Goat_PlaysAndHidesNearTruck_SecretPaysSavesAndGoatDies_CollectableRespawnsElsewhere()
	{
		// The truck stands 10 along x and the secret 5 along z, about 11.2 units apart.
		Truck(Vector3.right * 10);
		Level();
		Hud();
		Collectable[] collectables = Enumerable.Range(1, 6).Select(Collectable).ToArray();
		SecretCollectable secret = Secret(1);
		Goat goat = secret.GetComponent<Goat>();
		AudioClip bleat = new AudioClip("bleat", 1f);
		GoatMaster master = Add<GoatMaster>("GoatMaster", m => { m.head = Go("head").transform; m.sounds = new System.Collections.Generic.List<AudioClip> { bleat }; });
		Rigidbody body = Go("body", master.transform).AddComponent<Rigidbody>();
		body.isKinematic = true;
		ParticlePlayground.PlaygroundParticlesC spiral = Go("Spiral").AddComponent<ParticlePlayground.PlaygroundParticlesC>();
		Add<ParticlePlayground.PlaygroundC>("Playground", p => p.particleSystems.Add(spiral));
		secret.transform.position = Vector3.forward * 5;
		ObjectiveManager.SetObjectivesAtLevelStart();

		// Near the truck the goat hides its renderer while the goat master moves onto the secret
		// and plays its one bleat; 100 units away the renderer returns and the sound stops.
		Frames(0.1f);
		Assert.False(goat.renderer.enabled);
		Assert.Equal(secret.transform.position, master.transform.position);
		Assert.Same(bleat, goat.audio.clip);
		Assert.True(goat.audio.isPlaying);
		truck.transform.position = Vector3.right * 100;
		Engine.RunFrame(0.02f);
		Assert.True(goat.renderer.enabled);
		Assert.False(goat.audio.isPlaying);

		// Collecting pays the secret value 2500, saves secret 1 as Completed, frees the master's
		// body and starts the particle spiral.
		Trigger(secret);
		Assert.Equal(2500, MoneyManager.CurrentMoney);
		Assert.Equal("0|0|1", SaveManager.LoadObjectiveStates("Level1"));
		Assert.False(secret.gameObject.activeSelf);
		Assert.True(goat.isCollected);
		Assert.False(body.isKinematic);
		Assert.True(spiral.gameObject.activeSelf);
		// About five seconds later master and spiral are hidden and the body is kinematic again.
		Frames(5.1f);
		Assert.False(master.gameObject.activeSelf || spiral.gameObject.activeSelf);
		Assert.True(body.isKinematic);

		// A collectable pays 250 (2500 + 250 = 2750), and three still stay active and shown, so
		// another one is shown in place of the taken one.
		Collectable taken = collectables.First(c => c.isActive);
		Trigger(taken);
		Assert.Equal(2750, MoneyManager.CurrentMoney);
		Assert.False(taken.isActive || taken.gameObject.activeSelf);
		Assert.Equal(3, collectables.Count(c => c.isActive && c.gameObject.activeSelf));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Minimap_MarkersFromStates_ZoomLockAndOpacity_LevelSelectCountsAskedLevel()
	{
		Truck(new Vector3(40, 0, 8));
		Level(2, 1, 1);
		// Level1 has timed race 1 Completed, race 2 New, the challenge CashedOut and the secret
		// Completed; Level2 is only read later by LevelSelectCompletion.
		SaveManager.SaveObjectiveStates("Level1", "1,0|2|1");
		SaveManager.SaveObjectiveStates("Level2", "0,1|0|0");
		Hud();
		Race<TimedGate>(1, 3, new Vector3(10, 0, 20));
		Race<TimedGate>(2, 3, new Vector3(-30, 0, 5));
		Race<ChallengeGate>(1, 3, new Vector3(7, 0, -9));
		Collectable[] collectables = Enumerable.Range(1, 6).Select(Collectable).ToArray();
		// Collectable n stands at (10n, 0, n).
		foreach (Collectable c in collectables) c.transform.position = new Vector3(c.singularID * 10, 0, c.singularID);
		ObjectiveManager.SetObjectivesAtLevelStart();
		// The cached states are set to null and the level is marked loaded directly, since no
		// LoadingWorld runs in this test.
		ObjectiveManager.objectiveStates = null;
		setup.isLevelLoaded = true;
		Minimap map = global::Minimap.Instance;
		Engine.RunFrame(0.02f);
		Trigger(collectables.First(c => c.isActive));
		Engine.RunFrames(2, 0.02f);

		MinimapMarker[] timed = map.timedGateParent.GetComponentsInChildren<MinimapMarker>();
		MinimapMarker challenge = map.challengeGateParent.GetComponentInChildren<MinimapMarker>();
		// A marker's local position is (−x, −z) of its race's start gate: (10, 0, 20) gives (−10,
		// −20, 0) and (−30, 0, 5) gives (30, −5, 0).
		Assert.Equal(new Vector3(-10, -20, 0), timed[0].transform.localPosition);
		Assert.Equal(new Vector3(30, -5, 0), timed[1].transform.localPosition);
		Assert.Equal(new[] { map.completedTimedColor, map.newTimedColor, map.cashedOutColor }, new[] { timed[0].icon.color, timed[1].icon.color, challenge.icon.color });
		// Labels read completed over total, with cashed out counted as completed: timed 1 of 2,
		// challenge 1 of 1, secrets 1 of 1.
		Assert.Equal(new[] { "1/2", "1/1", "1/1" }, new[] { map.remainingTimedLabel.text, map.remainingChallengeLabel.text, map.secretsLabel.text });
		// Shown collectables map the same way to (−x, −z); unused markers sit at y −5000 and are
		// left out, and both lists are sorted by x so their order does not matter.
		Vector3[] shown = collectables.Where(c => c.isActive).Select(c => new Vector3(-c.transform.position.x, -c.transform.position.z, 0)).ToArray();
		Vector3[] placed = map.collectableParent.Cast<Transform>().Select(t => t.localPosition).Where(v => v.y != -5000).ToArray();
		Assert.Equal(shown.OrderBy(v => v.x), placed.OrderBy(v => v.x));

		map.zoomIn.SendMessage("OnClick");
		Assert.Equal(Vector3.one * 2, map.mapAndMarkers.localScale);
		Assert.True(timed[0].number.enabled && map.lockToArrow.gameObject.activeSelf);
		map.lockToArrow.SendMessage("OnClick");
		Engine.RunFrame(0.02f);
		Assert.True(map.locked.activeSelf);
		// Locked at scale 2, the clip offset (20, 4) is half the truck's x and z of 40 and 8.
		Assert.Equal(new Vector2(20, 4), map.mapAndMarkersPanel.clipOffset);
		map.zoomOut.SendMessage("OnClick");
		Assert.Equal(Vector3.one, map.mapAndMarkers.localScale);
		Assert.False(timed[0].number.enabled || map.lockToArrow.gameObject.activeSelf);
		// The opacity slider sets the map texture's alpha directly.
		map.slider.value = 0.4f;
		Assert.Equal(0.4f, map.mapSprite.color.a);

		LevelSelectCompletion completion = Add<LevelSelectCompletion>("Completion", l => { l.remainingTimedLabel = Label(); l.remainingChallengeLabel = Label(); l.secretsLabel = Label(); });
		// Level2's 0,1|0|0 gives one of two timed races and none of the challenge or secret, so
		// the counts come from the asked level, not the loaded one.
		completion.Init("Level2");
		Engine.RunFrames(2, 0.02f);
		Assert.Equal(new[] { "1/2", "0/1", "0/1" }, new[] { completion.remainingTimedLabel.text, completion.remainingChallengeLabel.text, completion.secretsLabel.text });
		Assert.Equal(1, ObjectiveManager.objectiveStates.timedRacesCompleted);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Messages_MoneyWithMultiplier_MultiplierMessage_CameraNumber_IapPausesUntilClosed()
	{
		Truck();
		Level();
		OnScreenMessageManager messages = Hud();
		Add<UnibillImplementation>("Unibill");
		InAppPurchaseGUI iap = Add<InAppPurchaseGUI>("IAP", i =>
		{
			i.restorePurchases = Button();
			i.backButton = Button();
			i.IapPanel = Go("panel");
			i.pleaseWaitMessage = Go("wait");
			i.noInternetMessage = Go("noInternet");
		});
		MoneyManager.MoneyMultiplier = 2f;
		messages.moneyLabel.transform.parent.localPosition = new Vector3(1, 2, 0);
		messages.moneyLabel.transform.parent.parent.localPosition = new Vector3(10, 20, 0);
		Engine.RunFrame(0.02f);

		// With multiplier 2, a 250 collectable adds 500, while the message first shows the base
		// 250 and the multiplier as 2.00.
		messages.Collectable(250);
		Assert.Equal(500, MoneyManager.CurrentMoney);
		Assert.Equal("250", messages.moneyCollectedMessage.text);
		Assert.Equal("2.00", messages.multiplierMessage.text);
		Assert.Equal(new Vector3(11, 22, 0), messages.moneyCollectedMessage.GetComponent<TweenPosition>().from);
		// By 1.6 s the message shows the total 500 while the money label still reads 0.
		Frames(1.6f);
		Assert.Equal("500", messages.moneyCollectedMessage.text);
		Assert.Equal("0", messages.moneyLabel.text);
		Frames(1.5f);
		Assert.Equal("500", messages.moneyLabel.text); // once the message has flown to the label
		// A new multiplier reaches the label within 3.1 s, written with two decimals.
		MoneyManager.MoneyMultiplier = 3f;
		Frames(3.1f);
		Assert.Equal("3.00", messages.multiplierLabel.text);

		// The dialog opens between 4.9 and 5.1 s after the call, and its close button hides it.
		messages.ShowMultiplierMessage();
		Frames(4.9f);
		Assert.False(messages.multiplierMessageDialog.activeSelf);
		Frames(0.2f);
		Assert.True(messages.multiplierMessageDialog.activeSelf);
		messages.multiplierMessageClose.SendMessage("OnClick");
		Assert.False(messages.multiplierMessageDialog.activeSelf);

		// Toggling enabled runs OnDisable and OnEnable, which the test expects to redraw the
		// camera number from the static and the money label.
		OnScreenMessageManager.CameraNumber = 3;
		messages.enabled = false;
		messages.enabled = true;
		Assert.Equal("3", messages.cameraNumberLabel.text);
		Assert.Equal("500", messages.moneyLabel.text);

		// The money button pauses with timeScale 0 and opens the purchase screen; its back button
		// resumes and hides it.
		messages.moneyButton.SendMessage("OnClick");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(iap.gameObject.activeSelf);
		iap.backButton.SendMessage("OnClick");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(iap.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DrivingButtons_ShiftReverse_ToggleRangeAndSave_ThrottleFollowsBarAndZeroesOnRelease_GaugesFollowTruck()
	{
		Truck();
		Level();
		Hud();
		TruckMainMaster master = TruckMainMaster.Instance;
		master.currentTruckName = "XJay";
		master.currentPowertrainOption = new CurrentPowertrainOption { power = 3, traction = 2, brakes = 1 };
		Add<TutorialGUI>("Tutorial");
		ForwardReverseButton direction = Add<ForwardReverseButton>("Direction", b => { b.forward = Go("f"); b.reverse = Go("r"); });
		GearRangeButton range = Add<GearRangeButton>("Range", b => { b.low = Go("low"); b.high = Go("high"); });
		ControlButtons throttle = Add<ControlButtons>("Throttle");
		AnalogThrottle analog = Add<AnalogThrottle>("Analog", a => { a.slider = Add<UISlider>("meter"); a.scrollBar = Add<UISlider>("bar"); a.controlButtons = throttle; });
		Transform gauge = Add<Inclinometer>("Inclinometer").transform;
		Transform shaft = Add<Driveline>("Driveline", d => d.isDrivetrain = true).transform;
		Drivetrain drivetrain = truck.GetComponent<Drivetrain>();
		drivetrain.wheelTireVelo = 5;
		// A 10° pitch about x, the input of the inclinometer reading below.
		truck.transform.rotation = Quaternion.Euler(10, 0, 0);
		Engine.RunFrame(0.02f);

		// Each press swaps between firstReverse and first, 0 and 2 in the Drivetrain defaults, and
		// shows the matching icon.
		direction.SendMessage("OnPress", true);
		Assert.Equal(drivetrain.firstReverse, drivetrain.gear);
		Assert.True(direction.reverse.activeSelf && !direction.forward.activeSelf);
		direction.SendMessage("OnPress", true);
		Assert.Equal(drivetrain.first, drivetrain.gear);

		range.SendMessage("OnPress", true);
		Assert.Equal(Drivetrain.GearRange.Low, Drivetrain.gearRange);
		Assert.True(range.low.activeSelf && !range.high.activeSelf);
		// The range press also saves the powertrain option under the current truck name; the
		// XJayCurrentPowertrainOption value decrypts with SimplerAES to power, traction and
		// brakes, 3,2,1.
		Assert.Equal("3,2,1", new SimplerAES().Decrypt(PlayerPrefs.GetString("XJayCurrentPowertrainOption")));
		range.SendMessage("OnPress", true);
		Assert.Equal(Drivetrain.GearRange.High, Drivetrain.gearRange);

		// Moving the bar sets throttleAmount, shows the meter at the same 0.7 and marks the
		// throttle tutorial as not needed; ending the drag zeroes the throttle and hides the
		// meter.
		analog.scrollBar.value = 0.7f;
		Assert.Equal(0.7f, throttle.throttleAmount);
		Assert.True(analog.slider.gameObject.activeSelf);
		Assert.Equal(0.7f, analog.slider.value);
		Assert.False(TutorialGUI.Instance.ThrottleTutorialIsNeeded);
		analog.scrollBar.SendMessage("OnDragEnd");
		Assert.Equal(0f, throttle.throttleAmount);
		Assert.False(analog.slider.gameObject.activeSelf);

		Engine.RunFrame(0.02f);
		// Precision 3 compares to three decimals; the inclinometer reads 20° for the 10° pitch,
		// and the driveline turns 10° about z after one frame at wheelTireVelo 5.
		Assert.Equal(20f, gauge.rotation.eulerAngles.x, 3);
		Assert.Equal(10f, shaft.localRotation.eulerAngles.z, 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TruckCameras_StartOnFollow_IncrementSkipsOffCameras_ChaseCamsSettleBehindTarget_GuiTunesFollow()
	{
		Truck();
		// States are numbered 1 to 4 in allCameras order; the third, the speed camera, starts
		// switched off.
		Add<CameraSettingsGUI>("CameraSettings", c => c.grid = Add<UIGrid>("grid")).cameraStates = new System.Collections.Generic.List<bool> { true, true, false, true };
		Transform onboard = Go("Onboard", truck.transform).transform;
		Transform offboard = Go("Offboard", truck.transform).transform;
		Transform hood = Add<Camera>("Hood", null, onboard).transform;
		CameraFollow follow = Add<CameraFollow>("Follow", null, offboard);
		CameraSpeedCam speed = Add<CameraSpeedCam>("Speed", c => { c.gameObject.AddComponent<Camera>(); c.fovAdjustmentAmount = 10; }, offboard);
		CameraStationary side = Add<CameraStationary>("Trackside", null, offboard);
		TruckCameras cameras = Add<TruckCameras>("Cameras", t =>
		{
			t.onboardCameras = onboard;
			t.offboardCameras = offboard;
			t.allCameras.AddRange(new[] { hood, follow.transform, speed.transform, side.transform });
		}, truck.transform);

		// Offboard cameras are detached from the truck at start, and the follow camera, number 2,
		// is active with the camera holder parented to it.
		Assert.Null(offboard.parent);
		Assert.True(follow.gameObject.activeSelf && !hood.gameObject.activeSelf && !side.gameObject.activeSelf);
		Assert.Same(follow.transform, CameraManager.CameraHolder.transform.parent);
		Assert.Equal(2, OnScreenMessageManager.CameraNumber);
		// After 3 s the follow camera settles at (0, 2, −4) and looks at (0, 1.5, 0).
		Frames(3f);
		Near(new Vector3(0, 2, -4), follow.transform.position);
		Near((new Vector3(0, 1.5f, 0) - follow.transform.position).normalized, follow.transform.forward);

		FollowCamGui gui = Add<FollowCamGui>("FollowCamGui", g =>
		{
			g.targetHeightMax = g.cameraHeightMax = g.distanceMax = g.rotationDampMax = g.distanceDampMax = 10;
			g.targetHeightLabel = Label(); g.cameraHeightLabel = Label(); g.distanceLabel = Label(); g.rotationDampeningLabel = Label(); g.distanceDampeningLabel = Label();
			g.targetHeight = Add<UISlider>("s"); g.cameraHeight = Add<UISlider>("s"); g.distance = Add<UISlider>("s"); g.rotationDampening = Add<UISlider>("s"); g.distanceDampening = Add<UISlider>("s");
		});
		// The distance slider starts at 0.4 of distanceMax 10, the distance 4 the follow camera
		// settled at; 0.8 sets 8.
		Assert.Equal(0.4f, gui.distance.value);
		gui.distance.value = 0.8f;
		Assert.Equal(8f, follow.distance);
		Assert.Equal("8", gui.distanceLabel.text);

		// From 2 the increment skips the switched-off 3 and lands on 4; the next one wraps to 1.
		cameras.IncrementCamera();
		Assert.Equal(4, OnScreenMessageManager.CameraNumber);
		Assert.True(side.gameObject.activeSelf && !follow.gameObject.activeSelf);
		Assert.Same(side.transform, CameraManager.CameraHolder.transform.parent);
		cameras.IncrementCamera();
		Assert.Equal(1, OnScreenMessageManager.CameraNumber);
		Assert.True(hood.gameObject.activeSelf);
		// With Follow removed, the step from 1 skips both 2 and 3.
		cameras.RemoveActiveCamera("Follow");
		cameras.IncrementCamera();
		Assert.Equal(4, OnScreenMessageManager.CameraNumber);
		Assert.True(side.gameObject.activeSelf && !hood.gameObject.activeSelf && !follow.gameObject.activeSelf);
		cameras.SetCamera(hood);
		// With every state false the increment stays on camera 1, the hood it was already on.
		CameraSettingsGUI.Instance.cameraStates = new System.Collections.Generic.List<bool> { false, false, false, false };
		cameras.IncrementCamera();
		Assert.Equal(1, OnScreenMessageManager.CameraNumber);
		Assert.True(hood.gameObject.activeSelf);

		// SetTarget retargets the trackside camera too, and the speed camera settles at the same
		// (0, 2, −4) offset from the new target at x 50, its field of view within 0.01 of 60.1.
		cameras.SetCamera(speed.transform);
		Transform other = Go("Other").transform;
		other.gameObject.AddComponent<Rigidbody>();
		other.position = Vector3.right * 50;
		CameraManager.SetTarget(other);
		Assert.Same(other, side.targetTransform);
		Frames(3f);
		Near(new Vector3(50, 2, -4), speed.transform.position);
		Assert.InRange(speed.camera.fieldOfView, 60.09f, 60.11f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TracksideCamerasPlaceByTypeAndResetWhenFar_ArrowAndFlyCameraFollowGround_ReflectionFollowsTruck()
	{
		Truck();
		BoxCollider ground = Go("Ground").AddComponent<BoxCollider>();
		ground.size = new Vector3(1000, 1, 1000);
		// The ground's top face is at y −1 (centre −1.5, height 1).
		ground.transform.position = Vector3.down * 1.5f;
		CameraStationary[] side = Enum.GetValues(typeof(CameraStationary.StationaryCameraType)).Cast<CameraStationary.StationaryCameraType>()
			.Select(type => Add<CameraStationary>("Trackside", c => c.camType = type)).ToArray();
		Near(new Vector3(0, 2, -2), side[0].transform.position);
		// The first type looks at the truck's origin: from (0, 2, −2) the direction is (0, −2, 2).
		Near(new Vector3(0, -1, 1).normalized, side[0].transform.forward);
		Near(new Vector3(0, 2, -2), side[1].transform.position);
		Near(Vector3.forward, side[1].transform.forward);
		// The third type sits at y −0.5, half a unit over the ground, and the fourth at the
		// truck's height.
		Near(new Vector3(0, -0.5f, -2), side[2].transform.position);
		Near(new Vector3(0, 0, -2), side[3].transform.position);
		// With the truck 300 ahead, one frame re-places the first camera at the same offset, and
		// the audio listener is off for that frame and on after the next.
		truck.transform.position = Vector3.forward * 300;
		Engine.RunFrame(0.02f);
		Near(new Vector3(0, 2, 298), side[0].transform.position);
		Assert.False(CameraManager.CameraHolder.GetComponent<AudioListener>().enabled);
		Engine.RunFrame(0.02f);
		Assert.True(CameraManager.CameraHolder.GetComponent<AudioListener>().enabled);

		TruckMainMaster.Instance.bodyMat = new ProceduralMaterial();
		ReflectionCamera reflection = Add<ReflectionCamera>("Reflection", r => { r.cubemap = new Cubemap(16); r.gameObject.AddComponent<Camera>(); });
		NextGateArrow arrow = Add<NextGateArrow>("Arrow", a => a.mask = 1);
		arrow.transform.position = new Vector3(5, -5, 5);
		// While ray casting, the arrow settles at y 0 from below and from above; after StopRayCast
		// it stays where it is put.
		arrow.StartRayCast();
		Frames(0.2f);
		// The reflection camera sits on the truck, gives its cubemap to the body material's
		// _Skybox and is left disabled.
		Assert.Equal(truck.transform.position, reflection.transform.position);
		Assert.Same(reflection.cubemap, TruckMainMaster.Instance.bodyMat.GetTexture("_Skybox"));
		Assert.False(reflection.camera.enabled);
		Near(new Vector3(5, 0, 5), arrow.transform.position);
		arrow.transform.position = new Vector3(5, 5, 5);
		Engine.RunFrame(0.02f);
		Near(new Vector3(5, 0, 5), arrow.transform.position);
		arrow.StopRayCast();
		arrow.transform.position = new Vector3(5, -5, 5);
		Engine.RunFrame(0.02f);
		Assert.Equal(-5f, arrow.transform.position.y);

		FlyCamera fly = Add<FlyCamera>("Fly", f => { f.followGround = true; f.layerMask = 1; });
		// Adding the fly camera deactivates the truck, and disabling it reactivates the truck; its
		// NextCamera button pauses with timeScale 0.
		Assert.False(truck.gameObject.activeSelf);
		Input.SetAxis("Vertical", -1f);
		Engine.RunFrame(0.02f);
		Near(new Vector3(0, 2, 10), fly.transform.position);
		Input.SetButton("NextCamera", true);
		Engine.RunFrame(0.02f);
		Assert.Equal(0f, Time.timeScale);
		fly.enabled = false;
		Assert.True(truck.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// One contact point is enough for handlers that read the relative velocity and the first
	/// contact.
	/// </summary>
	static Collision Hit(Vector3 relativeVelocity, Vector3 point)
	{
		return new Collision { relativeVelocity = relativeVelocity, contacts = new[] { new ContactPoint { point = point } } };
	}

	static Rigidbody Body(string name, Vector3 velocity, float mass = 1)
	{
		Rigidbody body = Go(name).AddComponent<Rigidbody>();
		body.velocity = velocity;
		body.mass = mass;
		return body;
	}

	[Fact]
	public void CollisionProps_PiecesLoosenThenBreakOff_PanelsDentWithinLimit_FluidsDragByType_MudScrollsWithCar()
	{
		Transform car = Go("Car").transform;
		car.gameObject.AddComponent<BreakablePieces>();
		GameObject door = Go("Door", car);
		door.layer = 5;
		ConfigurableJoint joint = door.AddComponent<ConfigurableJoint>();
		Go("Handle", door.transform).AddComponent<ConfigurableJoint>();
		Go("Trim", car);
		DeformChildren deform = Add<DeformChildren>("Body", d => { d.randomFactor = 0; d.updateCollider = true; });
		GameObject[] panels = { Go("Panel", deform.transform), Go("Hood", deform.transform) };
		panels[1].transform.localPosition = Vector3.forward * 10;
		foreach (GameObject p in panels)
		{
			p.AddComponent<DeformChild>();
			p.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right * 5 } };
			p.AddComponent<MeshRenderer>();
			p.AddComponent<MeshCollider>();
		}
		GameObject panel = panels[0];
		// Two frames let BreakablePieces and DeformChildren set up before any hit.
		Engine.RunFrames(2, 0.02f);
		Assert.NotNull(door.GetComponent<BreakablePiece>());
		// Only the door, the direct child with a joint, becomes a piece; the handle's joint and
		// the jointless trim add none.
		Assert.Single(car.GetComponentsInChildren<BreakablePiece>());

		// A hit of speed √3 ≈ 1.7 leaves the joint locked and unbreakable; a hit of 15 loosens it
		// to Limited, and a second one sets break torque 20.
		door.SendMessage("OnCollisionEnter", Hit(Vector3.one, Vector3.zero));
		Assert.Equal(ConfigurableJointMotion.Locked, joint.angularXMotion);
		Assert.True(float.IsPositiveInfinity(joint.breakForce));
		door.SendMessage("OnCollisionEnter", Hit(Vector3.up * 15, Vector3.zero));
		Assert.Equal(ConfigurableJointMotion.Limited, joint.angularXMotion);
		door.SendMessage("OnCollisionEnter", Hit(Vector3.up * 15, Vector3.zero));
		Assert.Equal(20f, joint.breakTorque);
		// Removing the joint as if it broke; on the next frame the door is unparented, moved to
		// layer 0 and loses its BreakablePiece.
		UnityEngine.Object.DestroyImmediate(joint);
		Engine.RunFrame(0.02f);
		Assert.Null(door.transform.parent);
		Assert.Equal(0, door.layer);
		Assert.Null(door.GetComponent<BreakablePiece>());

		Mesh mesh = panel.GetComponent<MeshFilter>().sharedMesh;
		// The contact at z 0.4 is 0.4 from the panel's first vertex: speed 0.5 leaves it, 2 pushes
		// it 0.08 back and 20 only 0.4, the deepest dent, while the vertex at x 5 does not move.
		deform.SendMessage("OnCollisionEnter", Hit(Vector3.back * 0.5f, Vector3.forward * 0.4f));
		Assert.Equal(Vector3.zero, mesh.vertices[0]);
		deform.SendMessage("OnCollisionEnter", Hit(Vector3.back * 2, Vector3.forward * 0.4f));
		Near(new Vector3(0, 0, -0.08f), mesh.vertices[0], 0.001f);
		deform.SendMessage("OnCollisionEnter", Hit(Vector3.back * 20, Vector3.forward * 0.4f));
		Near(new Vector3(0, 0, -0.4f), mesh.vertices[0], 0.001f);
		Assert.Equal(Vector3.right * 5, mesh.vertices[1]);
		Mesh hood = panels[1].GetComponent<MeshFilter>().sharedMesh;
		// The hood sits at local z 10, so a contact at z 10.4 is the same 0.4 from its first
		// vertex and dents it the same 0.08.
		deform.SendMessage("OnCollisionEnter", Hit(Vector3.back * 2, new Vector3(0, 0, 10.4f)));
		Near(new Vector3(0, 0, -0.08f), hood.vertices[0], 0.001f);
		// With updateCollider set, each MeshCollider gets its panel's deformed mesh.
		Assert.Same(mesh, panel.GetComponent<MeshCollider>().sharedMesh);
		Assert.Same(hood, panels[1].GetComponent<MeshCollider>().sharedMesh);

		// A fixed seed makes any random part of the drag repeat from run to run.
		UnityEngine.Random.seed = 7;
		Rigidbody[] bodies = Enum.GetValues(typeof(FluidType)).Cast<FluidType>().Select(type =>
		{
			FluidDragObject fluid = Add<FluidDragObject>("Fluid", f => f.fluidType = type);
			Rigidbody body = Body("Truck", Vector3.right * 10, 100);
			Collider wheel = Go("Wheel", body.transform).AddComponent<SphereCollider>();
			fluid.SendMessage("OnTriggerEnter", wheel);
			return body;
		}).ToArray();
		Engine.RunFrame(0.02f);
		// Each body has mass 100 and x speed 10; one 0.02 s frame in each fluid type, in enum
		// order, takes off 0.4, 0.0008 and 0.36.
		Assert.Equal(new[] { 9.6f, 10f - 0.0008f, 9.64f }, bodies.Select(b => (float)Math.Round(b.velocity.x, 4)));
		FluidDragObject mud = UnityEngine.Object.FindObjectOfType<FluidDragObject>();
		mud.SendMessage("OnTriggerExit", bodies[0].GetComponentInChildren<Collider>());
		Engine.RunFrame(0.02f);
		// Exiting the fluid removes the FluidDragForce it added under the body.
		Assert.Empty(bodies[0].GetComponentsInChildren<FluidDragForce>());

		Material mudMaterial = new Material();
		Mud puddle = Add<Mud>("Mud", m => m.gameObject.AddComponent<MeshRenderer>().sharedMaterial = mudMaterial);
		Rigidbody truckBody = Body("Truck", new Vector3(10, 0, 5));
		Engine.RunFrame(0.02f);
		puddle.SendMessage("OnTriggerEnter", truckBody.gameObject.AddComponent<BoxCollider>());
		Engine.RunFrames(10, 0.02f);
		// After ten frames in the mud the offset is (0.2, 0.1), the 2 : 1 ratio of the body's x
		// and z speed, and after the exit it stays there; the Vector2 values convert to Vector3
		// with z 0 for Near.
		Near(new Vector2(0.2f, 0.1f), mudMaterial.mainTextureOffset, 0.001f);
		puddle.SendMessage("OnTriggerExit");
		Engine.RunFrames(10, 0.02f);
		Near(new Vector2(0.2f, 0.1f), mudMaterial.mainTextureOffset, 0.001f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FrameProps_ReplayPlaysBackLastWindow_ResetButtonRights_RoadNoiseBumps_TerrainTextureRead_RenderOrderSet()
	{
		Transform replayed = Go("Truck").transform;
		replayed.gameObject.AddComponent<Animation>();
		ReplaySystem replay = replayed.gameObject.AddComponent<ReplaySystem>();
		Frames(20f);
		replay.shouldRecord = false;
		Engine.RunFrame(0.02f);
		Assert.True(replay.isPlaying);
		// Playback lasts about 15 of the 20 recorded seconds: still playing after 746 frames
		// (14.92 s), stopped by 15.12 s, and recording resumes on the next frame.
		Frames(14.9f);
		Assert.True(replay.isPlaying);
		Frames(0.2f);
		Assert.False(replay.isPlaying);
		Engine.RunFrame(0.02f);
		Assert.True(replay.shouldRecord && !replay.isPlaying);

		Transform righted = Go("Righted").transform;
		righted.gameObject.AddComponent<Reset>();
		Engine.RunFrame(0.02f);
		// Tipped 170° about z; the Reset button rights it to identity and lifts it 3 above the
		// origin.
		righted.rotation = Quaternion.Euler(0, 0, 170);
		Input.SetButton("Reset", true);
		Engine.RunFrame(0.02f);
		Assert.Equal(Quaternion.identity, righted.rotation);
		Assert.Equal(Vector3.up * 3, righted.position);

		UnityEngine.Random.seed = 3;
		RoadPhysicsNoise noise = Body("Noisy", Vector3.zero).gameObject.AddComponent<RoadPhysicsNoise>();
		noise.forceMode = ForceMode.Impulse;
		Frames(1f);
		// With ForceMode.Impulse and seed 3 the body gains upward speed within one second.
		Assert.True(noise.rigidbody.velocity.y > 0);

		TerrainData data = new TerrainData { size = new Vector3(100, 10, 100) };
		float[,,] map = new float[10, 10, 4];
		// On a 100-unit terrain with a 10 × 10 alphamap the wheel at (35, 72) lies in cell x 3, z
		// 7, and Unity alphamaps are indexed [z, x, layer], hence [7, 3, 2].
		map[7, 3, 2] = 0.75f;
		data.SetAlphamaps(0, 0, map);
		Terrain terrain = Go("Terrain").AddComponent<Terrain>();
		terrain.terrainData = data;
		DetectTerrainTexture detect = Add<DetectTerrainTexture>("Wheel", d => d.terrain = terrain);
		detect.transform.position = new Vector3(35, 0, 72);
		MeshRenderer overlay = Go("Overlay").AddComponent<MeshRenderer>();
		overlay.sharedMaterial = new Material();
		overlay.gameObject.AddComponent<RenderOrder>();
		// The detected mix is read from console output; the old writer is restored in finally even
		// if the frame throws.
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.IO.TextWriter console = Console.Out;
		Console.SetOut(log);
		try { Engine.RunFrame(0.02f); }
		finally { Console.SetOut(console); }
		Assert.Contains("0,0,0.75,0", log.ToString());
		Assert.Equal(-4000, overlay.sharedMaterial.renderQueue);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LevelTools_CombineHomeMeshesByMaterialAndUndo_BakeColliders_DropObjectsToGround_StripRenderers()
	{
		Level();
		Material paint = new Material { name = "paint" }, glass = new Material { name = "glass" };
		Mesh edge = new Mesh { vertices = new[] { Vector3.zero, Vector3.right } };
		Transform home = Go("Home", Go("World").transform).transform;
		// The home is inactive while its parts are built, so the combiner first wakes with all of
		// them in place.
		home.gameObject.SetActive(false);
		CombineMeshes combiner = home.gameObject.AddComponent<CombineMeshes>();
		combiner.isHome = true;
		Func<string, Material, Vector3, int, GameObject> part = (name, material, at, layer) =>
		{
			GameObject g = Go(name, home);
			g.transform.position = at;
			g.layer = layer;
			g.AddComponent<MeshFilter>().sharedMesh = edge;
			g.AddComponent<MeshRenderer>().sharedMaterial = material;
			return g;
		};
		GameObject[] parts = { part("Wall", paint, Vector3.right * 10, 0), part("Roof", paint, Vector3.forward * 5, 8), part("Window", glass, Vector3.up * 3, 0) };
		// An inactive part is left out of the merge.
		part("Hidden", paint, Vector3.zero, 0).SetActive(false);
		home.gameObject.SetActive(true);
		Engine.RunFrame(0.02f);

		// One merged object per material, named after it, in the order the materials first appear.
		Assert.Equal(new[] { "paint", "glass" }, setup.homeObjects.Select(g => g.name));
		GameObject merged = setup.homeObjects[0];
		// Each part's edge is moved to its world position: the wall at x 10 gives x 10 and 11, the
		// roof at z 5 gives (0, 0, 5) and (1, 0, 5).
		Assert.Equal(new[] { Vector3.right * 10, Vector3.right * 11, Vector3.forward * 5, new Vector3(1, 0, 5) }, merged.GetComponent<MeshFilter>().sharedMesh.vertices);
		Assert.Same(paint, merged.renderer.sharedMaterial);
		// The merged object takes the roof's layer 8 though the wall comes first, and its parent
		// is the home's parent, World.
		Assert.Equal(8, merged.layer);
		Assert.Same(home.parent, merged.transform.parent);
		Assert.All(parts, p => Assert.False(p.activeSelf));
		combiner.EnableIndividualParts();
		Engine.RunFrame(0.02f);
		Assert.All(parts, p => Assert.True(p.activeSelf));
		// == is used because Unity's == calls a destroyed object null, which Assert.Null does not
		// see.
		Assert.True(merged == null);

		PhysicMaterial rubber = new PhysicMaterial();
		SphereCollider stone = Go("Stone").AddComponent<SphereCollider>();
		stone.tag = "ToBeBaked";
		stone.center = Vector3.up;
		stone.transform.localPosition = Vector3.right * 2;
		stone.transform.localScale = Vector3.one * 2;
		MoveCollidersToSingleObject baker = Add<MoveCollidersToSingleObject>("Baked", b => { b.mat = rubber; b.start = true; });
		BoxCollider ground = Go("Ground").AddComponent<BoxCollider>();
		ground.size = new Vector3(100, 1, 100);
		ground.transform.position = Vector3.down * 0.5f;
		GameObject rock = Go("Rock");
		rock.transform.position = new Vector3(3, 20, 4);
		BoxCollider rockCollider = rock.AddComponent<BoxCollider>();
		rock.AddComponent<ObjectMover>();
		GameObject prop = Go("Prop");
		prop.AddComponent<MeshFilter>();
		prop.AddComponent<MeshRenderer>();
		prop.AddComponent<ObjectMeshRendererDeleter>();
		Engine.RunFrame(0.02f);

		SphereCollider baked = baker.GetComponent<SphereCollider>();
		// The baked centre is the stone's position plus its local centre, (2, 0, 0) + (0, 1, 0),
		// and radius 1 is Unity's default 0.5 times the scale 2; start is cleared once baked.
		Assert.Equal(new Vector3(2, 1, 0), baked.center);
		Assert.Equal(1f, baked.radius);
		Assert.Same(rubber, baked.sharedMaterial);
		Assert.False(baker.start);
		// The rock drops from y 20 to 0, the top of the ground box (centre −0.5, height 1), and
		// loses its collider and ObjectMover.
		Assert.Equal(new Vector3(3, 0, 4), rock.transform.position);
		Assert.False(rockCollider.enabled);
		Assert.Null(rock.GetComponent<ObjectMover>());
		// Only the Transform is left: filter, renderer and deleter are all removed.
		Assert.Equal(new[] { typeof(Transform) }, prop.GetComponents<Component>().Select(c => c.GetType()));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DrivingStatistics_AddDistanceAndTime_SavedEachMileAndMinute_DistanceAchievementsChecked()
	{
		Truck();
		Level();
		AchievementManager achievements = Add<AchievementManager>("Achievements", a => { a.truckDistanceGoals = new[] { 1f, 5f }; a.overallDistanceGoals = new[] { 1f }; });
		// 50 units a second along z, so a mile, 1609.34 m, takes about 32.2 s.
		truck.rigidbody.velocity = Vector3.forward * 50;
		Func<float[]> saved = () => PlayerPrefs.GetString("XJayStatistics").Split(',').Select(float.Parse).ToArray();

		// 30 s is 1500 m, short of a mile, so nothing is saved and no goal unlocks.
		Frames(30f);
		Assert.False(PlayerPrefs.HasKey("XJayStatistics"));
		Assert.Empty(achievements.unlocked);
		Frames(4f);
		// The save is made as the first mile passes, so it holds about 1609 m and 32.2 s rather
		// than 34 s, and unlocks the goals of 1 but not 5.
		Assert.InRange(saved()[0], 1609.4f, 1660f);
		Assert.InRange(saved()[1], 32f, 33.3f);
		Assert.Equal(new[] { "OverallDistance1", "TruckDistance1" }, achievements.unlocked);
		Frames(27f);
		// By 61 s the minute save holds 60 s and 60 × 50 = 3000 m.
		Assert.InRange(saved()[1], 60f, 60.1f);
		Assert.InRange(saved()[0], 3000f, 3010f);
		// Overall distance equals the truck's, since the constructor zeroed the overall
		// statistics.
		Assert.Equal(saved()[0], float.Parse(PlayerPrefs.GetString("OverallStatistics").Split(',')[0]));

		// In the main menu distance stops growing while time played still counts: 61 + 1 = 62 s.
		MainMenuButtons.Instance.isInMainMenu = true;
		float distance = StatisticsManager.GetTruckStatistics().distanceTraveled;
		Frames(1f);
		Assert.Equal(distance, StatisticsManager.GetTruckStatistics().distanceTraveled);
		Assert.InRange(StatisticsManager.GetTruckTimePlayed(), 61.9f, 62.1f);

		// After renaming and loading Truck2's statistics, 33 s at 50 passes another mile, and the
		// save lands under Truck2Statistics.
		truck.name = "Truck2";
		SaveManager.LoadTruckStatistics("Truck2");
		MainMenuButtons.Instance.isInMainMenu = false;
		Frames(33f);
		Assert.True(PlayerPrefs.HasKey("Truck2Statistics"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Tools_HsvConvertsEverySectorBothWays_UpgradeMoneyTotals_PlaygroundCacheClonesEveryArray()
	{
		Color[] colors = { new Color(1, 0.5f, 0), new Color(0.2f, 1, 0), new Color(0, 1, 0.4f), new Color(0, 0.5f, 1), new Color(0.6f, 0, 1), new Color(1, 0, 0.5f), new Color(0.5f, 0.5f, 0.5f) };
		ColorHSV[] hsv = colors.Select(c => new ColorHSV(c)).ToArray();
		// One colour per 60° sector: (1, 0.5, 0) has red largest and gives 60 × (0.5 − 0) / (1 −
		// 0) = 30; greys, with no saturation, give −1, and still convert back.
		Assert.Equal(new[] { 30f, 108f, 144f, 210f, 276f, 330f, -1f }, hsv.Select(h => (float)Math.Round(h.h, 3)));
		for (int i = 0; i < colors.Length; i++)
		{
			hsv[i].a = 1;
			Color back = hsv[i].ToColor();
			Near(new Vector3(colors[i].r, colors[i].g, colors[i].b), new Vector3(back.r, back.g, back.b), 0.0001f);
		}
		Assert.Equal(-1f, new ColorHSV(Color.black).h);

		UpgradeMoneyTest money = Add<UpgradeMoneyTest>("UpgradeMoneyTest", m =>
		{
			m.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			m.steps = 4;
			m.startingMoney = 100;
			m.multiplier = 2;
			m.addition = 10;
			m.calc = true;
		});
		Engine.RunFrame(0.02f);
		// calc asks for one calculation and is cleared after the frame.
		Assert.Equal(540f, money.total);
		Assert.False(money.calc);

		ParticlePlayground.PlaygroundCache cache = new ParticlePlayground.PlaygroundCache();
		System.Reflection.FieldInfo[] fields = typeof(ParticlePlayground.PlaygroundCache).GetFields();
		// Picks a sample for each element type; any other type gets a Color32, so a field of
		// another element type makes SetValue throw.
		Func<Type, object> sample = t => t == typeof(bool) ? true : t == typeof(float) ? 7f : t == typeof(int) ? 7 : t == typeof(Vector3) ? Vector3.one : (object)new Color32(7, 7, 7, 7);
		foreach (System.Reflection.FieldInfo f in fields)
		{
			// Each array has two elements: the sample at index 0 and the default at index 1.
			Array values = Array.CreateInstance(f.FieldType.GetElementType(), 2);
			values.SetValue(sample(f.FieldType.GetElementType()), 0);
			f.SetValue(cache, values);
		}
		ParticlePlayground.PlaygroundCache clone = cache.Clone();
		foreach (System.Reflection.FieldInfo f in fields)
		{
			Array original = (Array)f.GetValue(cache), copy = (Array)f.GetValue(clone);
			// Clone must copy every array into a new one with the same elements.
			Assert.NotSame(original, copy);
			Assert.Equal(original.Cast<object>(), copy.Cast<object>());
		}
	}
}
