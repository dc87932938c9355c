/*
 * Reports a fixed sponsor name to analytics, then opens the `url` set on the component.
 */
using UnityEngine;

public class FindUsOnFacebookButton : MonoBehaviour
{
   public string url;

   public void PressedButton()
   {
      AnalyticsManager.Instance.ReportSponsorClicked("Contoso Studio");
      Application.OpenURL(url);
   }
}
