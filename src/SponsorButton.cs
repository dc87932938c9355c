/*
 * A click reports the chosen sponsor to analytics by its enum name, then opens the configured URL.
 */
using UnityEngine;

public class SponsorButton : MonoBehaviour
{
    public enum Sponsor
    {
        Method, KC, Bartact, Axial, Factor55, Icon, Teraflex
    }

    public string sponsorUrl;
    public Sponsor sponsor;

    void Start()
    {
    }

    public void PressedButton()
    {
        AnalyticsManager.Instance.ReportSponsorClicked(sponsor.ToString());

        Application.OpenURL(sponsorUrl);
    }
}
