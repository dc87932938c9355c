/*
 * Starts the billing service and keeps its state, which InAppPurchaseGUI polls before it lists the
 * catalogue. A completed purchase is credited as its pack's description states.
 */
using System.Globalization;
using UnityEngine;

public class UnibillImplementation : MonoBehaviour
{
	static UnibillImplementation instance;
	public static UnibillImplementation Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<UnibillImplementation>();
			}
			return instance;
		}
	}

	public UnibillState billerState
	{
		get { return Unibiller.State; }
	}

	void Start()
	{
		Unibiller.onPurchaseCompleteEvent += OnPurchaseComplete;
		Unibiller.Initialise();
	}

	void OnDestroy()
	{
		Unibiller.onPurchaseCompleteEvent -= OnPurchaseComplete;
	}

	// A currency pack adds its amount; a multiplier pack ("x<factor>|<bonus>") sets the multiplier
	// and adds its bonus. The wallet tells a level's HUD; the garage's cart labels are set here.
	void OnPurchaseComplete(PurchasableItem item)
	{
		string[] descriptions = item.description.Split('|');
		if (item.Id.Contains("currency"))
		{
			MoneyManager.AddMoney(int.Parse(descriptions[0], NumberStyles.AllowThousands, CultureInfo.InvariantCulture));
		}
		else if (item.Id.Contains("multiplier"))
		{
			MoneyManager.MoneyMultiplier = float.Parse(descriptions[0].TrimStart('x'), CultureInfo.InvariantCulture);
			if (descriptions.Length > 1)
			{
				MoneyManager.AddMoney(int.Parse(descriptions[1], NumberStyles.AllowThousands, CultureInfo.InvariantCulture));
			}
		}
		if (ShoppingCartGUI.Instance != null)
		{
			PurchaseManager.shoppingCart.SetMoneyLabels();
		}
	}
}
