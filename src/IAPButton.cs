/*
 * One store button, configured as a purchasable multiplier or currency pack, a rewarded video ad,
 * or a sponsor link. Assigning `UnibillItem` fills the price and description labels through
 * `SetupButton`. `Clicked` starts a purchase, plays an ad, or opens a sponsor page, and closes the
 * store panel except when a sponsor link is used.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// When this button is intialised, set the id of the unibill item.
/// </summary>
public class IAPButton : MonoBehaviour
{
   public enum IAPType
   {
      Multiplier,
      Currency,
      VideoAd,
      SocialLink
   };

   public UILabel cost;
   public UILabel multiplier;
   public UILabel currency;
   public bool needsCustomerFocus;

   private PurchasableItem unibillItem;
   public IAPType iapType;

   public Dictionary<string, string> urls = new Dictionary<string, string>();

   /// <summary>
   /// The setter calls `SetupButton`, so assigning an item immediately refreshes its labels.
   /// </summary>
   public PurchasableItem UnibillItem
   {
      get
      {
         return unibillItem;
      }
      set
      {
         unibillItem = value;
         SetupButton();
      }
   }

   void Start()
   {
      // Sponsor urls are keyed by the button GameObject's name, which `OpenSocial` uses for
      // lookup.
      if (iapType == IAPType.SocialLink)
      {
         urls.Add("MethodIAP", "https://www.facebook.com/example.sponsor.one");
         urls.Add("KCIAP", "https://www.facebook.com/example.sponsor.two");
         urls.Add("TeraflexIAP", "https://www.facebook.com/example.sponsor.three");
         urls.Add("AxialIAP", "https://www.facebook.com/example.sponsor.four");
         urls.Add("BartactIAP", "https://www.facebook.com/example.sponsor.five");
         urls.Add("Factor55IAP", "https://www.facebook.com/example.sponsor.six");
         urls.Add("IconIAP", "https://www.facebook.com/example.sponsor.seven");
      }
      else if (iapType == IAPType.VideoAd) SetupButton();
   }

   public void SetupButton()
   {
      if (unibillItem != null) cost.text = unibillItem.localizedPriceString;
      if (iapType == IAPType.Currency)
      {
         currency.text = unibillItem.description;
      }
      else if (iapType == IAPType.Multiplier)
      {
         // A description such as "x2|500" puts "x2" in the multiplier label and "500" in the
         // currency label; with no '|', only the multiplier is set.
         string[] descriptions = unibillItem.description.Split('|');
         multiplier.text = descriptions[0];

         if (descriptions.Length > 1)
         {
            currency.text = descriptions[1];
         }
      }
      else if (iapType == IAPType.VideoAd)
      {
         // The N format with zero decimals adds group separators, for example 1500 becomes "1,500"
         // under an English culture.
         currency.text = string.Format("{0:N00}", UpdateManager.Instance.rlPatch.adValues);
      }
   }

   public void Clicked()
   {
      if (iapType == IAPType.VideoAd)
      {
         VideoAdImplementation.PlayAd();
         InAppPurchaseGUI.Instance.CloseIAPs();
      } 
      else if (iapType == IAPType.SocialLink)
      {
         OpenSocial();
      }
      else
      {
         Unibiller.initiatePurchase(unibillItem);
         InAppPurchaseGUI.Instance.CloseIAPs();
      }
   }

   void OpenSocial()
   {
      // Marks this sponsor as used, so `InAppPurchaseGUI.Init` hides the button later; money is
      // added on every call.
      SaveManager.SaveSocialIAP(gameObject.name, "1");
      AnalyticsManager.Instance.ReportSponsorClicked(gameObject.name);
      MoneyManager.AddMoney(UpdateManager.Instance.rlPatch.sponserClickValues);
      // The dictionary indexer throws `KeyNotFoundException` if the object's name is not one of
      // the registered keys.
      Application.OpenURL(urls[gameObject.name]);
      InAppPurchaseGUI.Instance.CloseIAPs();
   }
}
