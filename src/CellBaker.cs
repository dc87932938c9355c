using UnityEngine;
using Objectives;

public class CellBaker : MonoBehaviour
{
	public GameObject high;
	public GameObject low;
	public GameObject fill;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.layer == LayerMask.NameToLayer("FrontGateCollider"))
		{
			SwitchCells();
		}
	}

	// Makes this the current cell: it shows high detail, the others as LevelManager's display says
	public void SwitchCells()
	{
		GridBaker.currentCell = this;
		LevelManager.TypeOfLevelDisplay display = LevelManager.Instance.typeOfLevelDisplay;
		foreach (CellBaker cell in GridBaker.Instance.cellBakers)
		{
			bool isHigh = cell == this || display == LevelManager.TypeOfLevelDisplay.HighHighWithLowFill || display == LevelManager.TypeOfLevelDisplay.High;
			cell.high.SetActive(isHigh);
			cell.low.SetActive(!isHigh);
			cell.fill.SetActive(display != LevelManager.TypeOfLevelDisplay.HighLowWithNoFill);
		}
	}

	// A running gate objective ends when the cells are rebuilt
	public void TurnOffObjectives()
	{
		if (ObjectiveManager.isGateObjectiveActive)
		{
			ObjectiveManager.EndGateObjective(false);
		}
	}
}
