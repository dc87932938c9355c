/*
 * Challenge gate whose money reward comes from the current level's challenge money values, indexed
 * one-based by GroupID.
 */
namespace Objectives
{
	public class ChallengeGate : GateObjective
	{
		public UILabel moneyValueLabel;

		public int GetMoney()
		{
			return UpdateManager.Instance.rlPatch.levelValues[LevelManager.Instance.currentLevelIndex].challengeMoneyValues[GroupID - 1];
		}

		public void SetMoneyValueLabel()
		{
			moneyValueLabel.text = string.Format("{0:N00}", GetMoney());
		}
	}
}
