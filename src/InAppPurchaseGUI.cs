/*
 * Builds and shows the in-app store panel. The panel opens only once Unibill has initialised and a
 * test web request has succeeded within about ten seconds. `Init` hides sponsor buttons already
 * used, adds a video ad button once, and creates currency and multiplier buttons from the store's
 * consumable items. `Update` pulses the glow colour of those buttons. `OpenIAPs(Action)` stores a
 * callback that `CloseIAPs` runs once and then clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InAppPurchaseGUI : MonoBehaviour
{
   private static InAppPurchaseGUI instance;
   public static InAppPurchaseGUI Instance
   {
      get
      {
         if (instance == null)
         {
            instance = FindObjectOfType<InAppPurchaseGUI>();
         }
         return instance;
      }
   }

   public UIGrid multiplierGrid;
   public UIGrid currencyGrid;
   public UIGrid socialGrid;

   public GameObject videoButton;

   public GameObject videoAdPrefab;
   public GameObject multiplierPrefab;
   public GameObject currencyPrefab;

   public GameObject IapPanel;
   public GameObject pleaseWaitMessage;
   public GameObject noInternetMessage;

   public UIButton restorePurchases;
   public UIButton backButton;
   public UILabel yay;

   public float normalSpeed = 1f;
   public float fastSpeed = 1.5f;

   public float maxNormalBrightness = .75f;
   public float maxFastBrightness = .85f;
   public float currencyBrightness = .75f;

   public List<IAPButton> multiplierButtons = new List<IAPButton>();
   public List<IAPButton> currencyButtons = new List<IAPButton>();
   public List<IAPButton> socialButtons = new List<IAPButton>();

   public Dictionary<IAPButton, PurchasableItem> multiplierItems = new Dictionary<IAPButton, PurchasableItem>();
   public Dictionary<IAPButton, PurchasableItem> currencyItems = new Dictionary<IAPButton, PurchasableItem>();

   float timer;

   bool isConnectedToInternet;
   bool hasBeenInit;

   public System.Action method;

   void Start()
   {
      instance = this;

      restorePurchases.onClick.Add(new EventDelegate(Unibiller.restoreTransactions));
      backButton.onClick.Add(new EventDelegate(CloseIAPs));

      instance = this;

      // `CloseIAPs`, on the next line, deactivates this GameObject, which stops coroutines running
      // on it, so `InitIE` starts again from `OpenIAPs`.
      StartCoroutine(InitIE());

      CloseIAPs();
   }

   IEnumerator InitIE()
   {
      StartCoroutine(AreWeConnectedToInternet());
      pleaseWaitMessage.SetActive(true);

      // The timer restarts on each open, so each attempt gets its own limit of about 10.1 seconds
      // of frame time before the no-internet message is shown.
      timer = 0;

      while (UnibillImplementation.Instance.billerState != UnibillState.UNIBILL_INITIALISED || isConnectedToInternet == false)
      {
         timer += Time.deltaTime;
         if (timer > 10.1f)
         {
            pleaseWaitMessage.SetActive(false);
            noInternetMessage.SetActive(true);
            yield break;
         }
         yield return 0;
      }
      Debug.Log("success");
      Init();
   }

   //Checks google response to determine whether or not we're connected to the internet.
   IEnumerator AreWeConnectedToInternet()
   {
      //Default false;
      isConnectedToInternet = false;

      WWW www = new WWW("http://google.com");

      // Any non-null error from the request counts as no connection.
      yield return www;

      if (www.error != null)
      {
         isConnectedToInternet = false;
      }
      //Connected to internet.
      else
      {
         isConnectedToInternet = true;
      }

      www.Dispose();
   }

   //Closes the IAP and runs any specified functions afterwards.
   public void CloseIAPs()
   {
      gameObject.SetActive(false);
      IapPanel.SetActive(false);

      pleaseWaitMessage.SetActive(false);
      noInternetMessage.SetActive(false);

      // The callback runs once and is cleared, so a later close does not repeat it.
      if (method != null)
      {
         method();
      }

      method = null;
   }

   public void OpenIAPs(bool isInGameplay = false)
   {
      // Opens only if the first store item can be bought; an empty item list throws here.
      if (Unibiller.AllPurchasableItems[0].AvailableToPurchase)
      {
         if (isInGameplay)
         {
            GameplaySounds.Instance.PlayIap();
         }
         else
         {
            MenuSounds.Instance.PlayIap();
         }

         gameObject.SetActive(true);
         pleaseWaitMessage.SetActive(false);

         // The video button is shown only when an ad is ready on one of the two supported ad
         // platforms, and the grid is repositioned to close the gap.
         if (VideoAdImplementation.IsAdReady() == VideoAdImplementation.AdPlatform.UnityAds ||
             VideoAdImplementation.IsAdReady() == VideoAdImplementation.AdPlatform.Vungle)
         {
            if (videoButton != null)
            {
               videoButton.SetActive(true);
               currencyGrid.Reposition();
            }
         }
         else
         {
            if (videoButton != null)
            {
               videoButton.SetActive(false);
               currencyGrid.Reposition();
            }
         }

         StartCoroutine(InitIE());
      }
   }

   public void OpenIAPs(System.Action method)
   {
      OpenIAPs(true);
      // The callback is stored after `OpenIAPs(true)`, so it is set even when the store item check
      // fails and the panel stays closed.
      this.method = method;
   }

   public void Init()
   {
      IapPanel.SetActive(true);
      pleaseWaitMessage.SetActive(false);

      foreach (IAPButton b in socialButtons)
      {
         if (SaveManager.LoadSocialIAP(b.gameObject.name))
         {
            NGUITools.SetActive(b.gameObject, false);
         }
      }


      bool skipCurrencyButton = false;
      // A `VideoAd` button already in `currencyButtons` shows that `Init` has run before, so no
      // second video button is added.
      foreach (IAPButton b in currencyButtons)
      {
         if (b.iapType == IAPButton.IAPType.VideoAd)
         {
            skipCurrencyButton = true;
         }
      }
      
      if (!skipCurrencyButton)
      {
         videoButton = NGUITools.AddChild(currencyGrid.gameObject, videoAdPrefab);
         videoButton.transform.localScale = new Vector3(.7f, .7f, 1);
         // The video button is entered with a null item, so it counts toward
         // `currencyItems.Count`.
         currencyItems.Add(videoButton.GetComponent<IAPButton>(), null);
         currencyButtons.Add(videoButton.GetComponent<IAPButton>());
      }

      int count = 1;
      int count2 = 1;

      // Buttons are created only while `currencyItems` has fewer than two entries. The video
      // button is one entry, so after any currency item is added, later `Init` calls skip this
      // block.
      if (currencyItems.Count < 2)
      {
         foreach (PurchasableItem item in Unibiller.AllConsumablePurchasableItems)
         {
            if (item.Id.Contains("currency"))
            {
               GameObject g = NGUITools.AddChild(currencyGrid.gameObject, currencyPrefab);
               // Separate counters number the created currency and multiplier objects 1, 2, 3 and
               // so on within each grid.
               g.name = g.name + count++;
               g.GetComponent<IAPButton>().UnibillItem = item;
               g.transform.localScale = new Vector3(.7f, .7f, 1);
               currencyItems.Add(g.GetComponent<IAPButton>(), item);
               currencyButtons.Add(g.GetComponent<IAPButton>());
            }
            else if (item.Id.Contains("multiplier"))
            {
               GameObject g = NGUITools.AddChild(multiplierGrid.gameObject, multiplierPrefab);
               g.name = g.name + count2++;
               g.GetComponent<IAPButton>().UnibillItem = item;
               g.transform.localScale = new Vector3(.7f, .7f, 1);
               multiplierItems.Add(g.GetComponent<IAPButton>(), item);
               multiplierButtons.Add(g.GetComponent<IAPButton>());
            }
         }
      }

      // reposition the grids to show
      socialGrid.Reposition();
      currencyGrid.Reposition();
      multiplierGrid.Reposition();

      hasBeenInit = true;
   }

   //--------------------------------------------------------------------------

   void Update()
   {
      // Sine is mapped from -1..1 to 0..1 and scaled. At its peak, `normal` is 0.75, and the
      // currency glow green is 0.75 × 0.75 = 0.5625.
      float normal = ((Mathf.Sin(Time.time * normalSpeed) + 1) * .5f) * maxNormalBrightness;
      float fast = ((Mathf.Sin(Time.time * fastSpeed) + 1) * .5f) * maxFastBrightness;

      for (int i = 0; i < currencyButtons.Count; ++i)
      {
         if (currencyButtons[i].needsCustomerFocus)
         {
            currencyButtons[i].currency.effectColor = new Color(0, fast * currencyBrightness, 0);
         }
         else
         {
            currencyButtons[i].currency.effectColor = new Color(0, normal * currencyBrightness, 0);
         }
      }

      for (int i = 0; i < multiplierButtons.Count; ++i)
      {
         if (multiplierButtons[i].needsCustomerFocus)
         {
            // Multiplier glow keeps an R:G:B ratio of 0.18:0.5:1 and pulses faster for focused
            // buttons.
            multiplierButtons[i].multiplier.effectColor = new Color(fast * .18f, fast * .5f, fast);
         }
         else
         {
            multiplierButtons[i].multiplier.effectColor = new Color(normal * .18f, normal * .5f, normal);
         }
      }
   }
}
