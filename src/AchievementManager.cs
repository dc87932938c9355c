/*
 * Unlocks an achievement the first time a checked total reaches one of its goals (money earned,
 * miles overall, miles in one truck), and lists the unlocked ones on ShowAchievements.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	static AchievementManager instance;
	public static AchievementManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AchievementManager>();
			}
			return instance;
		}
	}

	public float[] moneyEarnedGoals = new float[0];
	public float[] overallDistanceGoals = new float[0];
	public float[] truckDistanceGoals = new float[0];

	public List<string> unlocked = new List<string>();

	public void CheckMoneyEarned(int money)
	{
		Check("MoneyEarned", money, moneyEarnedGoals);
	}

	public void CheckOverallDistance(float miles)
	{
		Check("OverallDistance", miles, overallDistanceGoals);
	}

	public void CheckTruckDistance(float miles)
	{
		Check("TruckDistance", miles, truckDistanceGoals);
	}

	void Check(string name, float value, float[] goals)
	{
		foreach (float goal in goals)
		{
			string achievement = name + goal;
			if (value >= goal && !unlocked.Contains(achievement))
			{
				unlocked.Add(achievement);
				Debug.Log("Achievement unlocked: " + achievement);
			}
		}
	}

	public void ShowAchievements()
	{
		Debug.Log("Achievements: " + string.Join(", ", unlocked.ToArray()));
	}
}
