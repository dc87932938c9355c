/*
 * Shows either a poll question with its vote buttons or a thank-you label, depending on whether a
 * vote for currentPollNumber has been saved. Voted saves that state and switches to the thank-you
 * view, which is what PollButton calls after reporting a choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class PollButtonsGUI : MonoBehaviour
{
    private static PollButtonsGUI instance;

    public int currentPollNumber = 0;
    public List<PollButton> pollButtons;
    public UILabel question;
    public UILabel thankYou;

    public static PollButtonsGUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PollButtonsGUI>();
            }
            return instance;
        }
    }
    void Start()
    {
        // Assigned in Start rather than Awake, so any earlier call to Instance falls back to the
        // scene search.
        instance = this;
        // A saved vote for this poll number skips straight to the thank-you view, so each poll is
        // answered once per save.
        if (SaveManager.GetPollVotingState(currentPollNumber))
        {
            NGUITools.SetActive(question.gameObject, false);
            NGUITools.SetActive(thankYou.gameObject, true);
            foreach (PollButton button in pollButtons) NGUITools.SetActive(button.gameObject, false);
        } else
        {
            NGUITools.SetActive(question.gameObject, true);
            NGUITools.SetActive(thankYou.gameObject, false);
            foreach (PollButton button in pollButtons) NGUITools.SetActive(button.gameObject, true);
        }
    }
    
    public void Voted()
    {
        SaveManager.SavePollVotingState(currentPollNumber);
        NGUITools.SetActive(question.gameObject, false);
        NGUITools.SetActive(thankYou.gameObject, true);
        foreach (PollButton button in pollButtons) NGUITools.SetActive(button.gameObject, false);
    }
}
