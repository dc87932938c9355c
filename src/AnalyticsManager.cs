/*
 * Writes the game's analytics events to the log, and times the running objective: the timer starts
 * with StartObjectiveTimer and stops when the objective is reported finished.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	static AnalyticsManager instance;
	public static AnalyticsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AnalyticsManager>();
			}
			return instance;
		}
	}

	public float objectiveTimer;
	bool isTiming;

	void Update()
	{
		if (isTiming)
		{
			objectiveTimer += Time.deltaTime;
		}
	}

	// A lap of a running race calls this again; the race keeps its one timer.
	public void StartObjectiveTimer()
	{
		if (!isTiming)
		{
			objectiveTimer = 0;
			isTiming = true;
		}
	}

	public void ReportObjectiveFinished(bool didFinish)
	{
		isTiming = false;
		Report("ObjectiveFinished", didFinish + "," + objectiveTimer);
	}

	public void ReportCollectableCollected(int id)
	{
		Report("CollectableCollected", id.ToString());
	}

	public void ReportSecretCollected(int id)
	{
		Report("SecretCollected", id.ToString());
	}

	public void ReportNewsClicked(string url)
	{
		Report("NewsClicked", url);
	}

	public void ReportPollClicked(string truckName, int pollNumber)
	{
		Report("PollClicked", pollNumber + "," + truckName);
	}

	public void ReportSponsorClicked(string sponsor)
	{
		Report("SponsorClicked", sponsor);
	}

	void Report(string eventName, string value)
	{
		Debug.Log("Analytics " + eventName + ": " + value);
	}
}
