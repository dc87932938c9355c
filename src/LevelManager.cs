/*
 * LevelManager keeps per-level data in arrays that share the order of levels. On Awake it restores
 * the current level and the unlock flags from the save, and it writes the unlocks back as a comma
 * list of 1s and 0s.
 */
using System;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public enum TypeOfLevelDisplay
	{
		HighLowWithNoFill,
		HighLowWithLowFill,
		HighHighWithLowFill,
		High
	}

	private static LevelManager instance;

	// Per level, in the order of levels (and of UpdateManager's level values)
	public string[] levels = {"Level1", "Level2"};
	public int[] timedRacesCounts;
	public int[] challengesCounts;
	public int[] secretsCounts;
	public bool[] levelUnlocks = {true, false};

	public string currentLevel;
	public int currentLevelIndex;
	public Flags flags;
	public GameObject loadingWorld;
	public Settings settings = new Settings();
	public TypeOfLevelDisplay typeOfLevelDisplay;

	public static LevelManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<LevelManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		currentLevel = SaveManager.LoadCurrentLevel();
		// IndexOf yields -1 when the saved name is not in levels.
		currentLevelIndex = Array.IndexOf(levels, currentLevel);

		string unlocks = SaveManager.LoadLevelUnlocks();
		// An empty save keeps the inspector defaults. Otherwise "1" unlocks a level and anything
		// else locks it, and surplus entries on either side are skipped, so "1,1,0" on two levels
		// gives true, true.
		if (unlocks != string.Empty)
		{
			string[] unlockStrings = unlocks.Split(',');
			for (int i = 0; i < unlockStrings.Length && i < levelUnlocks.Length; i++)
			{
				levelUnlocks[i] = unlockStrings[i] == "1";
			}
		}
	}

	public int GetTimedRacesCount(string levelName)
	{
		// An unknown name gives index -1, and reading the array there throws
		// IndexOutOfRangeException.
		return timedRacesCounts[Array.IndexOf(levels, levelName)];
	}

	public int GetChallengesCount(string levelName)
	{
		return challengesCounts[Array.IndexOf(levels, levelName)];
	}

	public int GetSecretsCount(string levelName)
	{
		return secretsCounts[Array.IndexOf(levels, levelName)];
	}

	public string GetLevelUnlocksSaveString()
	{
		string[] unlockStrings = new string[levelUnlocks.Length];
		for (int i = 0; i < levelUnlocks.Length; i++)
		{
			unlockStrings[i] = levelUnlocks[i] ? "1" : "0";
		}
		// For {true, false} this returns "1,0", the form that Awake splits back.
		return string.Join(",", unlockStrings);
	}
}
