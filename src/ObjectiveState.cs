/*
 * Keeps the per-level progress of three kinds of objectives: timed races, challenges and secrets.
 * Each kind is a list of New, Completed or CashedOut values with completed and remaining counters.
 * Construction loads the current level from SaveManager; if nothing is stored, it builds all-New
 * lists sized by LevelManager's counts and saves them at once. SetObjectiveState replaces one
 * entry and writes the whole level back. Storage is the text from GetSaveString: each kind's
 * states as comma-separated integers, the three kinds joined by '|' in a fixed order that
 * LoadObjectiveStates parses back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class ObjectiveState
{
    /// <summary>
    /// List positions are 0-based, but GetObjectiveState and SetObjectiveState address entries by
    /// 1-based ids; list order is the stored order.
    /// </summary>
    public List<TimedObjectiveState> timedRaces;
    public List<ChallengeObjectiveState> challenges;
    public List<SecretObjectiveState> secrets;

    /// <summary>
    /// Set only by LoadObjectiveStates. A state counts as completed when it is Completed or
    /// CashedOut, and remaining is the list size minus that number.
    /// </summary>
    public int timedRacesCompleted;
    public int timedRacesRemaining;

    public int challengesCompleted;
    public int challengesRemaining;

    public int secretsCompleted;
    public int secretsRemaining;

    /// <summary>
    /// Saved as its integer value (New 0, Completed 1, CashedOut 2), so reordering these members
    /// changes the meaning of already saved data.
    /// </summary>
    public enum ObjectiveStates
    {
        New,
        Completed,
        CashedOut,
    }

    public class TimedObjectiveState
    {
        public ObjectiveStates objectiveState;
        public TimedObjectiveState()
        {
            this.objectiveState = ObjectiveStates.New;
        }

        public TimedObjectiveState(ObjectiveStates state)
        {
            this.objectiveState = state;
        }
    }

    public class ChallengeObjectiveState
    {
        public ObjectiveStates objectiveState;
        public ChallengeObjectiveState()
        {
            this.objectiveState = ObjectiveStates.New;
        }

        public ChallengeObjectiveState(ObjectiveStates state)
        {
            this.objectiveState = state;
        }
    }

    public class SecretObjectiveState
    {
        public ObjectiveStates objectiveState;
        public SecretObjectiveState()
        {
            this.objectiveState = ObjectiveStates.New;
        }

        public SecretObjectiveState(ObjectiveStates state)
        {
            this.objectiveState = state;
        }
    }

    /// <summary>
    /// LevelManager.Instance must exist when this is constructed, because the current level is
    /// loaded straight away.
    /// </summary>
    public ObjectiveState()
    {
        LoadObjectiveStates(LevelManager.Instance.currentLevel);
    }

    /// <summary>
    /// Ids are 1-based: id 1 reads element 0, and an id of 0 or past the list's end throws
    /// ArgumentOutOfRangeException from the list indexer. A type not listed in the switch returns
    /// New.
    /// </summary>
    public ObjectiveStates GetObjectiveState(Objectives.ObjectiveType type, int id)
    {
        ObjectiveStates state = ObjectiveStates.New;

        switch (type)
        {
            case Objectives.ObjectiveType.TimedGate:
                state = timedRaces[id - 1].objectiveState;
                break;
            case Objectives.ObjectiveType.ChallengeGate:
                state = challenges[id - 1].objectiveState;
                break;
            case Objectives.ObjectiveType.Secret:
                state = secrets[id - 1].objectiveState;
                break;
        }

        return state;
    }

    /// <summary>
    /// Puts a new object in the slot rather than changing the old one, then saves every state of
    /// the current level. The completed and remaining counters are not touched here; they change
    /// only when LoadObjectiveStates runs. A type not listed still leads to a save.
    /// </summary>
    public void SetObjectiveState(Objectives.ObjectiveType type, int id, ObjectiveStates state)
    {
        switch (type)
        {
            case Objectives.ObjectiveType.TimedGate:
                timedRaces[id - 1] = new TimedObjectiveState(state);
                break;
            case Objectives.ObjectiveType.ChallengeGate:
                challenges[id - 1] = new ChallengeObjectiveState(state);
                break;
            case Objectives.ObjectiveType.Secret:
                secrets[id - 1] = new SecretObjectiveState(state);
                break;
        }

        SaveManager.SaveObjectiveStates(LevelManager.Instance.currentLevel, GetSaveString());
    }

    public void LoadObjectiveStates(string levelName)
    {
        // Everything is reset first so that a reload replaces, rather than adds to, the states of
        // an earlier level.
        timedRacesRemaining = 0;
        challengesRemaining = 0;
        secretsRemaining = 0;

        timedRacesCompleted = 0;
        challengesCompleted = 0;
        secretsCompleted = 0;

        timedRaces = new List<TimedObjectiveState>();
        challenges = new List<ChallengeObjectiveState>();
        secrets = new List<SecretObjectiveState>();

        string objectiveStateString = SaveManager.LoadObjectiveStates(levelName);
        // Only a null or empty stored string counts as a first visit. A level with no objectives
        // saves as "||", which is not empty, so it goes through the parsing branch and gives three
        // empty lists.
        if (String.IsNullOrEmpty(objectiveStateString))
        {
            for (int i = 0; i < LevelManager.Instance.GetTimedRacesCount(levelName); i++)
            {
                timedRaces.Add(new TimedObjectiveState());
            }

            for (int i = 0; i < LevelManager.Instance.GetChallengesCount(levelName); i++)
            {
                challenges.Add(new ChallengeObjectiveState());
            }

            for (int i = 0; i < LevelManager.Instance.GetSecretsCount(levelName); i++)
            {
                secrets.Add(new SecretObjectiveState());
            }

            timedRacesRemaining = timedRaces.Count;
            challengesRemaining = challenges.Count;
            secretsRemaining = secrets.Count;

            // Saving right away means the next load reads these New states instead of building
            // them again.
            SaveManager.SaveObjectiveStates(levelName, GetSaveString());
        }
        else
        {
            // Example: "0,1|2|" splits into "0,1", "2" and "". That gives timed races New and
            // Completed, one CashedOut challenge and no secrets, since RemoveEmptyEntries turns
            // the empty part into zero entries.
            string[] types = objectiveStateString.Split('|');

            string[] timedRaceStrings = types[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] challengeStrings = types[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] secretStrings = types[2].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < timedRaceStrings.Length; i++)
            {
                TimedObjectiveState state = new TimedObjectiveState();
                // On a parse failure the state stays New and is still added, so the list keeps its
                // length and the entry counts as remaining.
                try
                {
                    state.objectiveState = (ObjectiveStates)(int.Parse(timedRaceStrings[i]));
                }
                catch
                {
                    UnityEngine.Debug.Log("Couldn't get objective state: " + timedRaceStrings[i] + "    " + types[0]);
                }
                // Any integer casts into the enum, so a value such as 7 is kept and counted as not
                // completed.
                switch (state.objectiveState)
                {
                    case ObjectiveStates.Completed:
                    case ObjectiveStates.CashedOut:
                        timedRacesCompleted++;
                        break;
                }
                timedRaces.Add(state);
				// Recomputed on every entry, so after the loop it equals count minus completed;
				// with no entries it stays at the 0 set above.
				timedRacesRemaining = timedRaces.Count - timedRacesCompleted;
            }

            for (int i = 0; i < challengeStrings.Length; i++)
            {
                ChallengeObjectiveState state = new ChallengeObjectiveState();
                // Unlike the timed-race loop, a non-integer value here throws FormatException out
                // of LoadObjectiveStates.
                state.objectiveState = (ObjectiveStates)(int.Parse(challengeStrings[i]));
                switch (state.objectiveState)
                {
                    case ObjectiveStates.Completed:
                    case ObjectiveStates.CashedOut:
                        challengesCompleted++;
                        break;
                }
                challenges.Add(state);
				challengesRemaining = challenges.Count - challengesCompleted;
            }

            for (int i = 0; i < secretStrings.Length; i++)
            {
                SecretObjectiveState state = new SecretObjectiveState();
                state.objectiveState = (ObjectiveStates)(int.Parse(secretStrings[i]));
                switch (state.objectiveState)
                {
                    case ObjectiveStates.Completed:
                    case ObjectiveStates.CashedOut:
                        secretsCompleted++;
                        break;
                }
                secrets.Add(state);
				secretsRemaining = secrets.Count - secretsCompleted;
            }
        }
     }

    /// <summary>
    /// Writes states in list order, with a comma only between entries and always two '|'
    /// separators, so an empty kind still keeps its place. Example: timed [New, Completed],
    /// challenges [CashedOut] and secrets [] give "0,1|2|".
    /// </summary>
    public string GetSaveString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < timedRaces.Count; ++i)
        {
            stringBuilder.Append((int)timedRaces[i].objectiveState);
            if ((i + 1) < timedRaces.Count)
            {                
                stringBuilder.Append(",");
            }
        }
        stringBuilder.Append("|");

        for (int i = 0; i < challenges.Count; ++i)
        {
            stringBuilder.Append((int)challenges[i].objectiveState);
            if ((i + 1) < challenges.Count)
            {
                stringBuilder.Append(",");
            }
        }

        stringBuilder.Append("|");

        for (int i = 0; i < secrets.Count; ++i)
        {
            stringBuilder.Append((int)secrets[i].objectiveState);
            if ((i + 1) < secrets.Count)
            {
                stringBuilder.Append(",");
            }
        }
        return stringBuilder.ToString();
    }
}
