/*
 * Tracks an online connection flag shown through a status label, and shows a message before
 * connecting unless the user has ticked the don't-show-again option.
 */
using UnityEngine;


public class OnlineMode : MonoBehaviour 
{
    public UIOnScreenControlTransitions userMessage;
	public UIChangeLabelText status;
    public UISprite dontShowAgainCheck;

    public bool OnlineIsConnected = false; 
    public bool dontShowAgain = false;

    public void ToggleConnection()
    {
        // Connecting while the message is not suppressed shows the message instead; disconnecting,
        // or connecting with the message suppressed, flips the state at once.
        if (!OnlineIsConnected && !dontShowAgain)
        {
            userMessage.Show();
            
        } else SetOnlineModeConnection();
    }
    
    public void SetOnlineModeConnection()
    {
        if (!OnlineIsConnected)
        {
            OnlineIsConnected = true;
			Debug.Log("Connected");
			// Label text 0 means connected and 1 means disconnected.
			status.ChangeText(0);
        }
        else
        {
            OnlineIsConnected = false;
            Debug.Log("Disconnected");
			status.ChangeText(1);
        }
    }

    public void DontShowAgain()
    {
        Debug.Log("hit");
        // Each call flips the flag and shows or hides the checkmark to match.
        if (!dontShowAgain)
        {
            dontShowAgain = true;
            NGUITools.SetActive(dontShowAgainCheck.gameObject, true);
        } else
        {
            dontShowAgain = false;
            NGUITools.SetActive(dontShowAgainCheck.gameObject, false);
        }
    }
}
