/*
 * This class shows gate progress and the objective timer on the HUD. TurnOnGates and TurnOffGates
 * toggle the two panels, and Update refreshes both labels only while a gate objective is running.
 */
using UnityEngine;
using Objectives;

public class CurrentObjectiveStatsGUI : MonoBehaviour
{
	private static CurrentObjectiveStatsGUI instance;

	public GameObject gates;
	public GameObject timer;
	public UILabel gatesLabel;
	public UILabel timerLabel;

	public static CurrentObjectiveStatsGUI Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<CurrentObjectiveStatsGUI>();
			}
			return instance;
		}
	}

	public void TurnOnGates(bool isTimed)
	{
		NGUITools.SetActive(gates, true);
		NGUITools.SetActive(timer, isTimed);
	}

	public void TurnOffGates()
	{
		NGUITools.SetActive(gates, false);
		NGUITools.SetActive(timer, false);
	}

	void Update()
	{
		if (ObjectiveManager.isGateObjectiveActive)
		{
			// The count shown is nextGateID minus one. For example, with nextGateID 4 and ten
			// gates the label reads 3/10.
			gatesLabel.text = (ObjectiveManager.nextGateID - 1) + "/" + ObjectiveManager.currentObjectiveGates.Count;
			timerLabel.text = string.Format("{0:0.00}", AnalyticsManager.Instance.objectiveTimer);
		}
	}
}
