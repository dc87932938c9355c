/*
 * Tracks the gate races and pickups of one level in static state. SetObjectivesAtLevelStart
 * gathers the scene's gates, collectables and secrets, hides every non-start gate and colours
 * gates by their saved state. OnGateHit drives a race: hitting a start gate leads to
 * StartGateObjective, which shows that group's gates in GateID order. Each later hit must match
 * nextGateID and moves the next-gate arrow on. The finish gate, or the last lap for timed gates,
 * calls EndGateObjective, which records the result and restores the level. OnCollectable and
 * OnSecret handle pickups.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Objectives
{
	public static class ObjectiveManager
	{
		/// <summary>
		/// Gates grouped by objective: outer index is GroupID - 1, and each inner list is sorted by
		/// GateID.
		/// </summary>
		public static List<List<ChallengeGate>> ChallengeGates = new List<List<ChallengeGate>>();
		public static List<List<TimedGate>> TimedGates = new List<List<TimedGate>>();

		/// <summary>
		/// Start gates of both gate kinds together; StartGateObjective hides these while a race
		/// runs and EndGateObjective shows them again.
		/// </summary>
		public static List<GateObjective> startObjectiveGates = new List<GateObjective>();
		public static List<GateObjective> startTimedGates = new List<GateObjective>();
		public static List<GateObjective> startChallengeGates = new List<GateObjective>();

		/// <summary>
		/// Gates of the running objective sorted by GateID, so index 0 is the start gate. Its
		/// gateType decides how the whole run is treated and coloured.
		/// </summary>
		public static List<GateObjective> currentObjectiveGates = new List<GateObjective>();
		
		/// <summary>
		/// GateID of the gate the player must pass next; GateIDs are 1-based, so 1 means a start
		/// gate is expected.
		/// </summary>
		public static int nextGateID = 1;
		/// <summary>
		/// Laps begun in the running timed objective; StartGateObjective raises it and
		/// EndGateObjective sets it back to 0.
		/// </summary>
		public static int currentLap = 0;

		private static int challengesCompleted;
		public static int ChallengesCompleted
		{
			get{return challengesCompleted;}
		}
		private static int timedCompleted;
		public static int TimedCompleted
		{
			get{return timedCompleted;}
		}
		
		/// <summary>
		/// GroupID of the running objective, used as the key when its state is read or saved.
		/// </summary>
		public static int currentGateObjectiveID;
		public static bool isGateObjectiveActive;
		public static Transform nextGate;
		
		public static List<Collectable> Collectables = new List<Collectable>();
		/// <summary>
		/// Collectables that are hidden and waiting to be swapped in; SwapInRandomCollectable
		/// trades one of these for each one picked up.
		/// </summary>
		private static List<Collectable> disabledCollectables = new List<Collectable>();

		private static int secretsCompleted;
		public static List<SecretCollectable> Secrets = new List<SecretCollectable>();
		public static int SecretsCompleted
		{
			get{return secretsCompleted;}
		}
		
		public static Transform nextGateArrow;
		
		/// <summary>
		/// Holds the state of each objective, keyed by type and ID; it is rebuilt at each level
		/// start.
		/// </summary>
		public static ObjectiveState objectiveStates;

		/// <summary>
		/// Last gate passed to OnGateHit; StartGateObjective takes its parent's children as the
		/// race gates.
		/// </summary>
		public static GateObjective gateHit;

		public static int levelNumber = 1;

		/// <summary>
		/// Must run before any gate is hit, since it fills every list the other methods index into.
		/// Lists are gathered first, while the objects are still active. Unity's FindObjectsOfType
		/// skips inactive objects, so disabling first would lose them.
		/// </summary>
		public static void SetObjectivesAtLevelStart()
		{
			// Reset all our lists
			ChallengeGates.Clear();
			TimedGates.Clear();
			startChallengeGates.Clear();
			startObjectiveGates.Clear();
			startTimedGates.Clear();
			currentObjectiveGates.Clear();

			Collectables.Clear();
			disabledCollectables.Clear();
			Secrets.Clear();

			// First, get all particular objective types
			GetExistingSingularObjectives<SecretCollectable>(Secrets);
			// Each of these calls clears its list and sorts the result by SingularID.
			GetExistingSingularObjectives<Collectable>(Collectables);

			// Groups with no gates in the scene stay as empty inner lists.
			GetExistingGateObjectives<ChallengeGate>(ChallengeGates);
			GetExistingGateObjectives<TimedGate>(TimedGates);

			// loop through list
			// if not start, disable 'em all
			for(int i = 0; i < ChallengeGates.Count; i++)
			{
				for(int j = 0; j < ChallengeGates[i].Count; j++)
				{
					// if not start, deactivate
					if(!ChallengeGates[i][j].isStart)
					{
						ChallengeGates[i][j].gameObject.SetActive(false);
					}
					else
					{
						// Add to start gates
						startObjectiveGates.Add(ChallengeGates[i][j]);
						startChallengeGates.Add(ChallengeGates[i][j]);
					}
				}
			}
			// loop through list
			// if not start, disable 'em all
			for(int i = 0; i < TimedGates.Count; i++)
			{
				for(int j = 0; j < TimedGates[i].Count; j++)
				{
					// if not start, deactivate
					if(!TimedGates[i][j].isStart)
					{
						TimedGates[i][j].gameObject.SetActive(false);
					}
					else
					{
						// Add to start gates
						startObjectiveGates.Add(TimedGates[i][j]);
						startTimedGates.Add(TimedGates[i][j]);
					}
				}
			}

			// The state read in the loops below comes from this new instance, so it has to be
			// created before them.
			objectiveStates = new ObjectiveState();

			// Loop through the secrets, if complete, deactivate them
			for(int k = 0; k < Secrets.Count; k++)
			{
				// Completed secrets are hidden and flagged as collected, so they do not return in
				// later plays of the level.
				if(objectiveStates.GetObjectiveState(ObjectiveType.Secret, Secrets[k].SingularID) == ObjectiveState.ObjectiveStates.Completed)
				{
					Secrets[k].gameObject.SetActive(false);
					Secrets[k].GetComponent<Goat>().isCollected = true;
				}
			}
			// Randomize our collectables
			for(int f = 0; f < Collectables.Count; f++)
			{
				// Fisher–Yates shuffle: Random.Range with int arguments excludes its max, so slot
				// f takes a random pick from f to Count-1.
				Collectable temp = Collectables[f];
				int randomNumber = Random.Range(f, Collectables.Count);
				Collectables[f] = Collectables[randomNumber];
				Collectables[randomNumber] = temp;
			}

			for(int f = 0; f < Collectables.Count; f++)
			{
				// (int)(100/35) is (int)2.857, which is 2. As a result, only even positions of the
				// shuffled list stay active. With 10 collectables, 0, 2, 4, 6 and 8 stay on and
				// the other 5 go to disabledCollectables.
				float increment = 35;
				if(f % (int)(100/increment) != 0)
				{
					Collectables[f].gameObject.SetActive(false);
					Collectables[f].isActive = false;
					disabledCollectables.Add(Collectables[f]);
				}
				else
				{
					Collectables[f].isActive = true;
				}
			}

			// Challenge gates show red when Completed or CashedOut and green otherwise.
			for(int i = 0; i < ChallengeGates.Count; i++)
			{
				for(int j = 0; j < ChallengeGates[i].Count; j++)
				{
					if(objectiveStates.GetObjectiveState(ObjectiveType.ChallengeGate, ChallengeGates[i][j].GroupID) == ObjectiveState.ObjectiveStates.Completed)
					{
						ChallengeGates[i][j].renderer.sharedMaterial = SetupLevel.Instance.redGate;
					}
					else if(objectiveStates.GetObjectiveState(ObjectiveType.ChallengeGate, ChallengeGates[i][j].GroupID) == ObjectiveState.ObjectiveStates.CashedOut)
					{
						ChallengeGates[i][j].renderer.sharedMaterial = SetupLevel.Instance.redGate;
					}
					else
					{	
						ChallengeGates[i][j].renderer.sharedMaterial = SetupLevel.Instance.greenGate;
					}
				}
			}

			// Timed gates show orange when Completed, red when CashedOut and blue otherwise.
			for(int i = 0; i < TimedGates.Count; i++)
			{
				for(int j = 0; j < TimedGates[i].Count; j++)
				{
					if(objectiveStates.GetObjectiveState(ObjectiveType.TimedGate, TimedGates[i][j].GroupID) == ObjectiveState.ObjectiveStates.Completed)
					{
						TimedGates[i][j].renderer.sharedMaterial = SetupLevel.Instance.orangeGate;
					}
					else if(objectiveStates.GetObjectiveState(ObjectiveType.TimedGate, TimedGates[i][j].GroupID) == ObjectiveState.ObjectiveStates.CashedOut)
					{
						TimedGates[i][j].renderer.sharedMaterial = SetupLevel.Instance.redGate;
					}
					else
					{	
						TimedGates[i][j].renderer.sharedMaterial = SetupLevel.Instance.blueGate;
					}
				}
			}
		}
		
		/// <summary>
		/// The swap runs first, so one hidden collectable appears for each one taken. Because of
		/// this, the number shown stays the same.
		/// </summary>
		public static void OnCollectable(Collectable collectable)
		{
			SwapInRandomCollectable(collectable);
			
			OnScreenMessageManager.Instance.Collectable(UpdateManager.Instance.rlPatch.levelValues[LevelManager.Instance.currentLevelIndex].collectableMoneyValue);
			GameplaySounds.Instance.PlayCollectable();
			AnalyticsManager.Instance.ReportCollectableCollected(collectable.singularID);
			Minimap.Instance.Init();
		}
		
		/// <summary>
		/// Expects disabledCollectables to hold at least one entry. The collected one is added only
		/// after the random pick, so it cannot be chosen to reappear in the same call.
		/// </summary>
		public static void SwapInRandomCollectable(Collectable collectable)
		{
			// New system
			// Get random index from disabled, set it true
			int randomNumber = Random.Range(0, disabledCollectables.Count);
			disabledCollectables[randomNumber].gameObject.SetActive(true);
			disabledCollectables[randomNumber].isActive = true;

			// Remove that index from disabled, put it in tempArray
			disabledCollectables.Remove(disabledCollectables[randomNumber]);

			// Add inputted collectable in
			disabledCollectables.Add(collectable);
			// The collected one now waits hidden in the pool and may be swapped back in by a later
			// pickup.
			collectable.gameObject.SetActive(false);
			collectable.isActive = false;
		}
		
		/// <summary>
		/// Only the Completed state is saved here. SetObjectivesAtLevelStart reads it to hide the
		/// secret next time.
		/// </summary>
		public static void OnSecret(SecretCollectable secret)
		{
			OnScreenMessageManager.Instance.Collectable(UpdateManager.Instance.rlPatch.levelValues[LevelManager.Instance.currentLevelIndex].secretMoneyValue);
			Debug.Log(MoneyManager.CurrentMoney);
			GameplaySounds.Instance.PlaySecret();
			objectiveStates.SetObjectiveState(ObjectiveType.Secret, secret.SingularID, ObjectiveState.ObjectiveStates.Completed);
			AnalyticsManager.Instance.ReportSecretCollected(secret.singularID);
			Minimap.Instance.Init();
		}
		
		/// <summary>
		/// Needs currentObjectiveGates to be non-empty when didFinish is true, because it reads
		/// index 0. A finish always marks a challenge Completed. A timed objective is marked only
		/// if objectiveTimer is under the par time; for example, 42 against a par of 45 counts.
		/// </summary>
		public static void EndGateObjective(bool didFinish)
		{
			// Change out buttons
			ControlButtons.Reset.gameObject.SetActive(true);
			ControlButtons.EndChallenge.gameObject.SetActive(false);
			
			// Turn off flag & winch if active
			LevelManager.Instance.flags.TurnOff();
			Winch.Instance.EndWinch();
			WinchButton.TurnOffWinch();
			
			// Turn back on menu button
			NGUITools.SetActive(OnScreenMessageManager.Instance.mainMenuButton.gameObject, true);

			// Turn off our gates
			CurrentObjectiveStatsGUI.Instance.TurnOffGates();
			
			// Hide next gate arrow
			nextGateArrow.gameObject.SetActive(false);
			
			// Set the objectives as completed if we finished
			if(didFinish)
			{			
				// Set 'em all as completed
				if(currentObjectiveGates[0].gateType == ObjectiveType.ChallengeGate)
				{
					objectiveStates.SetObjectiveState(currentObjectiveGates[0].gateType, currentGateObjectiveID, ObjectiveState.ObjectiveStates.Completed);
				}
				
				else if(currentObjectiveGates[0].gateType == ObjectiveType.TimedGate && AnalyticsManager.Instance.objectiveTimer < (currentObjectiveGates[0] as TimedGate).ParTime)
				{
					objectiveStates.SetObjectiveState(currentObjectiveGates[0].gateType, currentGateObjectiveID, ObjectiveState.ObjectiveStates.Completed);
				}

				// REF check for payoff
				if(SaveManager.LoadShouldGetMultiplierMessage() == 1)
				{
					SaveManager.SaveShouldGetMultiplierMessage();
					OnScreenMessageManager.Instance.ShowMultiplierMessage();
				}
				Minimap.Instance.Init();
			}

			// Puts the group back as SetObjectivesAtLevelStart left it: every non-start gate is
			// hidden and given its idle colour, and the start gate is shown in the colour of its
			// saved state.
			foreach (GateObjective gate in currentObjectiveGates)
			{
				// If not start, turn it back off
				if(!gate.isStart)
				{
					gate.gameObject.SetActive(false);
					if(currentObjectiveGates[0].gateType == ObjectiveType.ChallengeGate)
					{
						gate.renderer.sharedMaterial = SetupLevel.Instance.greenGate;
					}
					else if(currentObjectiveGates[0].gateType == ObjectiveType.TimedGate)
					{
						gate.renderer.sharedMaterial = SetupLevel.Instance.blueGate;
					}
				}
				else
				{
					// Start gate stuff
					
					// Make sure our start gate is enabled
					gate.gameObject.SetActive(true);
					currentObjectiveGates[0].startIcon.GetComponent<UISprite>().enabled = true;
					NGUITools.SetActive(currentObjectiveGates[0].objectiveNumberLabel.gameObject, true);
					
					// Set its material to completed
					if(objectiveStates.GetObjectiveState(currentObjectiveGates[0].gateType, currentGateObjectiveID) == ObjectiveState.ObjectiveStates.Completed)
					{
						if(currentObjectiveGates[0].gateType == ObjectiveType.ChallengeGate)
						{
							gate.renderer.sharedMaterial = SetupLevel.Instance.redGate;
						}
						else if(currentObjectiveGates[0].gateType == ObjectiveType.TimedGate)
						{
							gate.renderer.sharedMaterial = SetupLevel.Instance.orangeGate;
						}
					}
					// ReD
					else if(objectiveStates.GetObjectiveState(currentObjectiveGates[0].gateType, currentGateObjectiveID) == ObjectiveState.ObjectiveStates.CashedOut)
					{
						gate.renderer.sharedMaterial = SetupLevel.Instance.redGate;
					}
					else
					{		
						if(currentObjectiveGates[0].gateType == ObjectiveType.ChallengeGate)
						{
							gate.renderer.sharedMaterial = SetupLevel.Instance.greenGate;
						}
						else if(currentObjectiveGates[0].gateType == ObjectiveType.TimedGate)
						{
							gate.renderer.sharedMaterial = SetupLevel.Instance.blueGate;
						}
					}
				}
			}
			
			// Set back our variable & reset the gates
			isGateObjectiveActive = false;

			// Save sector progress
			GridBaker.currentCell.SwitchCells();

			// Shows again the other start gates that StartGateObjective hid, skipping the one held
			// in gateHit.
			for (int i = 0; i < startObjectiveGates.Count; i++)
			{
				if(startObjectiveGates[i] != gateHit)
				{
					startObjectiveGates[i].gameObject.SetActive(true);
				}
			}
			
			AnalyticsManager.Instance.ReportObjectiveFinished(didFinish);
			
			// These resets make the next OnGateHit accept only GateID 1, which is a start gate.
			currentLap = 0;
			nextGateID = 1;
		}

		/// <summary>
		/// Takes the race gates from gateHit's parent, so every child of that parent must carry a
		/// GateObjective. At least two gates are needed, since indices 0 and 1 are read. nextGateID
		/// is 1 on entry, so the first target is index 1. Before returning it becomes 2, which is
		/// that gate's GateID.
		/// </summary>
		public static void StartGateObjective()
		{
			Minimap.Instance.Hide();

			// Just in case we have the winch or flag down
			Winch.Instance.EndWinch();
			WinchButton.TurnOffWinch();

			isGateObjectiveActive = true;

			// Clear our current objective gates
			currentObjectiveGates.Clear();
			
			AnalyticsManager.Instance.StartObjectiveTimer();
			
			// Every gate is turned white and shown. Sorting after each add keeps index 0 as the
			// lowest GateID.
			foreach (Transform child in gateHit.transform.parent)
			{
				child.renderer.sharedMaterial = SetupLevel.Instance.whiteGate;
				
				currentObjectiveGates.Add(child.GetComponent<GateObjective>());
				currentObjectiveGates.Sort((GateObjective x, GateObjective y) => {return x.GateID.CompareTo(y.GateID);});
				
				child.gameObject.SetActive(true);
			}
			
			ControlButtons.EndChallenge.gameObject.SetActive(true);
			
			// Set our guis
			// Set the reset button
			if(currentObjectiveGates[0].gateType == ObjectiveType.TimedGate)
			{
				// Timed runs count laps here; this method runs again at each new lap, through
				// OnGateHit.
				currentLap++;
				CurrentObjectiveStatsGUI.Instance.TurnOnGates(true);
			}
			else
			{
				ControlButtons.Reset.gameObject.SetActive(false);
				CurrentObjectiveStatsGUI.Instance.TurnOnGates(false);
			}
			
			// Set the flags
			LevelManager.Instance.flags.PlaceFlags(currentObjectiveGates[0].transform, currentObjectiveGates[1].transform);
			
			// Set the start gate lights
			currentObjectiveGates[0].renderer.material = SetupLevel.Instance.whiteGate;
			currentObjectiveGates[0].startIcon.GetComponent<UISprite>().enabled = false;
			NGUITools.SetActive(currentObjectiveGates[0].objectiveNumberLabel.gameObject, false);
			// With nextGateID 1 on entry, this is the gate just after the start. It is then
			// coloured as the target.
			nextGate = currentObjectiveGates[nextGateID].transform;
			if(currentObjectiveGates[0].gateType == ObjectiveType.ChallengeGate)
			{
				nextGate.renderer.material = SetupLevel.Instance.greenGate;
			}
			else if (currentObjectiveGates[0].gateType == ObjectiveType.TimedGate)
			{
				(currentObjectiveGates[0] as TimedGate).SetParTimeLabel();
				nextGate.renderer.material = SetupLevel.Instance.blueGate;
			}
			
			// Read from the start gate, because every gate in the group shares the GroupID.
			currentGateObjectiveID = currentObjectiveGates[0].GroupID;
			
			nextGateArrow.gameObject.SetActive(true);
			// The arrow floats 5 units above gates and starts facing the first target.
			nextGateArrow.position = currentObjectiveGates[0].transform.position + (Vector3.up * 5);
			nextGateArrow.LookAt(currentObjectiveGates[1].transform);
			nextGateArrow.GetComponent<TweenPosition>().from = gateHit.transform.position;
			nextGateArrow.GetComponent<TweenPosition>().to = currentObjectiveGates[nextGateID].transform.position + (Vector3.up * 5);
			// The tween takes one second per 60 units of distance; gates 120 units apart give a
			// 2-second move.
			nextGateArrow.GetComponent<TweenPosition>().duration = (currentObjectiveGates[nextGateID - 1].transform.position - currentObjectiveGates[nextGateID].transform.position).magnitude / 60;
			nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
			// Each finished-callback replaces onFinished with an empty list. This way it runs once
			// and does not pile up with callbacks added by later hits.
			EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished, () => 
			{
				// Once the arrow arrives, it turns toward the gate after the first target. With
				// only two gates, 2 % 2 is 0, so it points back to the start.
				nextGateArrow.LookAt(currentObjectiveGates[2 % currentObjectiveGates.Count].transform);
				nextGateArrow.GetComponent<UIPlayTween>().onFinished = new List<EventDelegate>();
				nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
			});
			nextGateArrow.GetComponent<UIPlayTween>().Play(true);
			
			// Disable original start gate
			for (int i = 0; i < startObjectiveGates.Count; i++)
			{
				if(startObjectiveGates[i] != gateHit)
				{
					startObjectiveGates[i].gameObject.SetActive(false);
				}
			}
			
			// GateIDs are 1-based list positions, so the gate at index 1 has GateID 2.
			nextGateID = 2;
		}
		
		/// <summary>
		/// A hit counts only when gate.GateID equals nextGateID; any other gate is just logged.
		/// Since GateID equals index + 1, currentObjectiveGates[nextGateID] is the gate that
		/// follows the one hit.
		/// </summary>
		public static void OnGateHit(GateObjective gate)
		{
			gateHit = gate;

			if(nextGateID == gate.GateID)
			{
				// Little anim
				ObjectiveArrow.Instance.FireAnimation();

				// If its start gate
				if(gate.isStart)
				{
					if(gate.gateType == ObjectiveType.TimedGate)
					{
						// The first pass of a timed start gate asks the player before starting. On
						// later laps the next lap starts at once.
						if(currentLap == 0)
						{
							OnScreenMessageManager.Instance.AskIfShouldStartRace();
						}
						else
						{
							StartGateObjective();
						}
					}
					else
					{
						OnScreenMessageManager.Instance.AskIfShouldStartRace();
					}
				}
				// or is finishgate
				else if(gate.isFinish)
				{
					// A challenge ends at its finish gate. A timed run ends there only when
					// currentLap equals laps; otherwise play loops back to the start gate.
					if(gate.gateType == ObjectiveType.ChallengeGate)
					{
						OnScreenMessageManager.Instance.GatePassed((gate as ChallengeGate).GetMoney());
						EndGateObjective(true);
						Minimap.Instance.Init();
						(currentObjectiveGates[0] as ChallengeGate).SetMoneyValueLabel();
						GameplaySounds.Instance.PlayFinishGate();
					}
					else if(gate.gateType == ObjectiveType.TimedGate && currentLap == ((TimedGate)currentObjectiveGates[0]).laps)
					{
						((TimedGate)currentObjectiveGates[0]).BestTime = AnalyticsManager.Instance.objectiveTimer;
						// Pays out and ends the timed objective. The list is not cleared by
						// EndGateObjective, so index 0 is still valid for the label below.
						OnScreenMessageManager.Instance.GatePassed(((TimedGate)currentObjectiveGates[0]).GetMoney());
						EndGateObjective(true);
						Minimap.Instance.Init();
						((TimedGate)currentObjectiveGates[0]).SetMoneyValueLabel();
						GameplaySounds.Instance.PlayFinishGate();
					}
					else
					{
						// Play a sound
						GameplaySounds.Instance.PlayIntermediateGate();

						// Set the next gate as start gate's color for now
						nextGate = currentObjectiveGates[0].transform;
						// Laps are left, so the start gate becomes the target again.
						if(currentObjectiveGates[0].gateType == ObjectiveType.ChallengeGate)
						{
							nextGate.renderer.material = SetupLevel.Instance.greenGate;
						}
						else if (currentObjectiveGates[0].gateType == ObjectiveType.TimedGate)
						{
							nextGate.renderer.material = SetupLevel.Instance.blueGate;
						}
						
						// Turn passed gate to white
						gate.renderer.material = SetupLevel.Instance.whiteGate;
						
						// Matches the start gate's GateID, so the next hit there goes to
						// StartGateObjective for the next lap.
						nextGateID = 1;
						
						// Check animation
						nextGateArrow.GetComponent<TweenPosition>().from = nextGateArrow.position;
						nextGateArrow.GetComponent<TweenPosition>().to = currentObjectiveGates[0].transform.position + (Vector3.up * 5);
						// Uses the distance from the last gate, the finish, to the start, because
						// that is the leg the arrow now travels.
						nextGateArrow.GetComponent<TweenPosition>().duration = (currentObjectiveGates[currentObjectiveGates.Count - 1].transform.position - currentObjectiveGates[0].transform.position).magnitude / 60;
						Debug.Log((currentObjectiveGates[currentObjectiveGates.Count - 1].transform.position - currentObjectiveGates[0].transform.position).magnitude / 60);
						nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
						EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished, () => 
						{
							nextGateArrow.LookAt(currentObjectiveGates[1].transform);
							nextGateArrow.GetComponent<UIPlayTween>().onFinished = new List<EventDelegate>();
							nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
						});
						nextGateArrow.GetComponent<UIPlayTween>().Play(true);
					}
				}
				// Every other gate
				else
				{
					// Play a sound
					GameplaySounds.Instance.PlayIntermediateGate();

					// Set the next gate as green for now
					nextGate = currentObjectiveGates[nextGateID].transform;
					// nextGate is the gate after the one hit, and it takes the run's target
					// colour.
					if(currentObjectiveGates[0].gateType == ObjectiveType.ChallengeGate)
					{
						nextGate.renderer.material = SetupLevel.Instance.greenGate;
					}
					else if (currentObjectiveGates[0].gateType == ObjectiveType.TimedGate)
					{
						nextGate.renderer.material = SetupLevel.Instance.blueGate;
					}
					
					// Turn passed gate to white
					gate.renderer.material = SetupLevel.Instance.whiteGate;
					
					// Give an update
					if(gate.gateType == ObjectiveType.ChallengeGate)
					{
						OnScreenMessageManager.Instance.GatePassed((gate as ChallengeGate).GetMoney());
					}
					else
					{
						OnScreenMessageManager.Instance.GatePassed();
					}
					
					// Check up on reset animation
					if(nextGateID + 1 <= currentObjectiveGates.Count - 1)
					{
						// Set animation
						nextGateArrow.GetComponent<TweenPosition>().from = nextGateArrow.position;
						// The callback reads nextGateID after the increment below, so it faces the
						// gate beyond the new target. With gates 1 to 4, hitting 2 moves the arrow
						// to 3 and then points it at 4.
						nextGateArrow.GetComponent<TweenPosition>().to = currentObjectiveGates[nextGateID].transform.position + (Vector3.up * 5);
						nextGateArrow.GetComponent<TweenPosition>().duration = (currentObjectiveGates[nextGateID - 1].transform.position - currentObjectiveGates[nextGateID].transform.position).magnitude / 60;
						nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
						EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished, () => 
						{
							nextGateArrow.LookAt(currentObjectiveGates[nextGateID].transform);

							nextGateArrow.GetComponent<UIPlayTween>().onFinished = new List<EventDelegate>();
							nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
						});
						nextGateArrow.GetComponent<UIPlayTween>().Play(true);
					}
					// Special case for timed gates, if there's still laps left
					else if(gate.gateType == ObjectiveType.TimedGate && currentLap < ((TimedGate)gate).laps)
					{
						// Set animation
						nextGateArrow.GetComponent<TweenPosition>().from = nextGateArrow.position;
						// The target is the finish gate, and laps remain, so the arrow then faces
						// the start gate for the next lap.
						nextGateArrow.GetComponent<TweenPosition>().to = currentObjectiveGates[nextGateID].transform.position + (Vector3.up * 5);
						nextGateArrow.GetComponent<TweenPosition>().duration = (currentObjectiveGates[nextGateID - 1].transform.position - currentObjectiveGates[nextGateID].transform.position).magnitude / 60;
						Debug.Log((currentObjectiveGates[nextGateID - 1].transform.position - currentObjectiveGates[nextGateID].transform.position).magnitude / 60);
						nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
						EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished, () => 
						{
							nextGateArrow.LookAt(currentObjectiveGates[0].transform);

							nextGateArrow.GetComponent<UIPlayTween>().onFinished = new List<EventDelegate>();
							nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
						});
						nextGateArrow.GetComponent<UIPlayTween>().Play(true);
					}
					else
					{
						// Set animation
						nextGateArrow.GetComponent<TweenPosition>().from = nextGateArrow.position;
						// The target is the final gate with nothing after it, so the arrow hides
						// once it arrives.
						nextGateArrow.GetComponent<TweenPosition>().to = currentObjectiveGates[nextGateID].transform.position + (Vector3.up * 5);
						nextGateArrow.GetComponent<TweenPosition>().duration = (currentObjectiveGates[nextGateID - 1].transform.position - currentObjectiveGates[nextGateID].transform.position).magnitude / 60;
						Debug.Log((currentObjectiveGates[nextGateID - 1].transform.position - currentObjectiveGates[nextGateID].transform.position).magnitude / 60);
						nextGateArrow.GetComponent<NextGateArrow>().StartRayCast();
						EventDelegate.Add(nextGateArrow.GetComponent<UIPlayTween>().onFinished, () => 
						{
							nextGateArrow.gameObject.SetActive(false);

							nextGateArrow.GetComponent<UIPlayTween>().onFinished = new List<EventDelegate>();
							nextGateArrow.GetComponent<NextGateArrow>().StopRayCast();
						});
						nextGateArrow.GetComponent<UIPlayTween>().Play(true);
					}

					// Set our next gate ID
					nextGateID++;
				}
			}
			else
			{
				// Wrong-order hits change no state.
				Debug.Log("Wrong Gate, Looking for " + nextGateID + " but got " + gate.gateID);
			}
		}

		/// <summary>
		/// GroupID must be 1 or more, because gates go into slot GroupID - 1.
		/// </summary>
		public static void GetExistingGateObjectives<T>(List<List<T>> list) where T : GateObjective
		{
			T[] _gates = Object.FindObjectsOfType<T>();

			// Reset our list in case needed
			list.Clear();

			// then, we loop through all objects
			for (int i = 0; i < _gates.Length; ++i)
			{
				// if the group it's in is larger than our list, grow it
				CheckLength(list, _gates[i].GroupID);

				// finally, add the gate to the correct sub-list
				list[_gates[i].GroupID - 1].Add(_gates[i]);
			}

			// GateID order within each group is what OnGateHit's index arithmetic relies on.
			foreach(List<T> gateObjectiveGroup in list)
			{
				gateObjectiveGroup.Sort((T x, T y) => {return x.GateID.CompareTo(y.GateID);
				});
			}
		}

		/// <summary>
		/// Adds empty entries until Count reaches length. With an empty list and length 3, this
		/// adds three lists. If length is already covered, it does nothing.
		/// </summary>
		static void CheckLength<T>(List<T> list, int length) where T : new()
		{
			// If we don't have a "slot" for the group
			if (list.Count < length)
			{
				// Add a new list
				list.Add(new T());
				
				// and then check length again - recursive
				CheckLength(list, length);
			}
		}

		public static void GetExistingSingularObjectives<T>(List<T> list) where T : Component, ISingularObjective
		{
			// Reset our list in case needed
			list.Clear();

			// then, we loop through all objects
			list.AddRange(Object.FindObjectsOfType<T>());

			// Sorting by SingularID gives a fixed order whatever order Unity returns the objects
			// in.
			list.Sort((T x, T y) => {return x.SingularID.CompareTo(y.SingularID);});
		}
	}
}
