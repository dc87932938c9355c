/*
 * A news entry button: SetupButton fills its label and link, and pressing it reports the click to
 * analytics before opening the link.
 */
using UnityEngine;

public class NewsButton : MonoBehaviour
{
    public string newsUrl;
    public UILabel content;

    void Start ()
    {
            
    }

    public void SetupButton(string text, string url)
    {
        content.text = text;
        newsUrl = url;
    }

    public void PressedButton()
    {
        AnalyticsManager.Instance.ReportNewsClicked(newsUrl);
        Application.OpenURL(newsUrl);
    }
}
