/*
 * Records a vote for this truck in the current poll, then has the poll panel switch to its
 * thank-you state.
 */
using UnityEngine;

public class PollButton : MonoBehaviour
{
    public string truckName;
    public void PressedButton()
    {
        AnalyticsManager.Instance.ReportPollClicked(truckName, PollButtonsGUI.Instance.currentPollNumber);
        PollButtonsGUI.Instance.Voted();
    }
}
