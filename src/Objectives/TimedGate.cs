/*
 * Timed gate whose par time and money reward come from the current level's patch values, indexed
 * one-based by GroupID, and whose best time is stored per level and group through SaveManager.
 */
namespace Objectives
{
	public class TimedGate : GateObjective
	{
		public int laps = 1;
		public UILabel moneyValueLabel;
		public UILabel parTimeLabel;

		public float ParTime
		{
			// GroupID 1 reads parTimes[0], GroupID 2 reads parTimes[1].
			get{return UpdateManager.Instance.rlPatch.levelValues[LevelManager.Instance.currentLevelIndex].parTimes[GroupID - 1];}
		}

		// Kept only when it beats the saved best (-1 when none is saved)
		public float BestTime
		{
			get{return SaveManager.LoadTimedRaceBestTimes(LevelManager.Instance.currentLevel, GroupID);}
			set
			{
				if(BestTime < 0 || value < BestTime)
				{
					SaveManager.SaveTimedRaceBestTimes(LevelManager.Instance.currentLevel, GroupID, value);
				}
			}
		}

		public int GetMoney()
		{
			return UpdateManager.Instance.rlPatch.levelValues[LevelManager.Instance.currentLevelIndex].timedMoneyValues[GroupID - 1];
		}

		public void SetMoneyValueLabel()
		{
			moneyValueLabel.text = string.Format("{0:N00}", GetMoney());
		}

		public void SetParTimeLabel()
		{
			// Always two decimals, e.g. 42.5 shows as "42.50".
			parTimeLabel.text = string.Format("{0:0.00}", ParTime);
		}
	}
}
