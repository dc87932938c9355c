/*
 * Awake wires the checkout and cancel buttons to PurchaseManager.shoppingCart, looked up when
 * clicked. The public methods refresh labels, light category icons and play the money tween.
 * Adding money shows the checkout buttons at once; removing money hides them only after hideDelay,
 * and only if the total passed in is zero or less. Each Remove...Purchases method forwards one
 * PurchaseCategory to RemoveCategoryFromCart.
 */
using UnityEngine;
using System.Collections;

// View of PurchaseManager.shoppingCart: cost labels, category icons, money animation and the
// checkout/cancel buttons.
public class ShoppingCartGUI : MonoBehaviour
{
	private static ShoppingCartGUI instance;
	public static ShoppingCartGUI Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<ShoppingCartGUI>();
			return instance;
		}
	}

	public UILabel currentMoney, totalCost, paintCost, partsCost, powertrainCost, suspensionCost, tiresCost;
	public UILabel moneyAnimation;
	public GameObject checkoutButtons;
	public UIButton checkoutButton, cancelButton;
	public UIGrid grid;
	// One per PurchaseCategory, in its order.
	public GameObject[] categoryIcons;
	public float hideDelay = 1f;

	void Awake()
	{
		// Set here so Instance needs no scene search once this object has awoken.
		instance = this;
		EventDelegate.Add(checkoutButton.onClick, delegate { PurchaseManager.shoppingCart.Checkout(); });
		EventDelegate.Add(cancelButton.onClick, delegate { PurchaseManager.shoppingCart.ClearCart(); });
	}

	public void OpenCart()
	{
		NGUITools.SetActive(checkoutButtons, true);
		PurchaseManager.shoppingCart.SetMoneyLabels();
	}

	public void HideCheckoutButtons()
	{
		NGUITools.SetActive(checkoutButtons, false);
	}

	public void ResetGrid()
	{
		grid.Reposition();
	}

	public void WaitBeforeHiding(int total)
	{
		StartCoroutine(HideIfEmpty(total));
	}

	/// <summary>
	/// The total is captured when the call is made, so a cart change during the wait does not
	/// affect the decision; e.g. a total of 0 hides the buttons after 1 s by default.
	/// </summary>
	IEnumerator HideIfEmpty(int total)
	{
		yield return new WaitForSeconds(hideDelay);
		if (total <= 0) HideCheckoutButtons();
	}

	public void TurnOnCategoryIcon(PurchaseCategory category)
	{
		// categoryIcons must hold at least five entries; Tires casts to index 4.
		NGUITools.SetActive(categoryIcons[(int)category], true);
	}

	public void TurnOffCategoryIcons()
	{
		foreach (GameObject icon in categoryIcons)
		{
			NGUITools.SetActive(icon, false);
		}
	}

	public void AnimateAddMoney(PurchaseCategory category, int amount)
	{
		NGUITools.SetActive(checkoutButtons, true);
		AnimateMoney("+ ", amount);
	}

	public void AnimateRemoveMoney(PurchaseCategory category, int amount)
	{
		AnimateMoney("- ", amount);
		// Reads the cart total at this moment; WaitBeforeHiding decides from this value after the
		// delay.
		WaitBeforeHiding(PurchaseManager.shoppingCart.totalCost);
	}

	void AnimateMoney(string sign, int amount)
	{
		// "N00" gives group separators and no decimals, e.g. 1500 becomes "- 1,500" under an
		// English culture.
		moneyAnimation.text = sign + string.Format("{0:N00}", amount);
		UIPlayTween tween = moneyAnimation.GetComponent<UIPlayTween>();
		if (tween != null)
		{
			// Restarting from the beginning lets a second change replay the tween even while the
			// first is still running.
			tween.resetOnPlay = true;
			tween.Play(true);
		}
	}

	public void RemovePaintPurchases(bool isCancelOrPurchase)
	{
		PurchaseManager.shoppingCart.RemoveCategoryFromCart(PurchaseCategory.Paint, isCancelOrPurchase);
	}

	public void RemovePartsPurchases(bool isCancelOrPurchase)
	{
		PurchaseManager.shoppingCart.RemoveCategoryFromCart(PurchaseCategory.Parts, isCancelOrPurchase);
	}

	public void RemovePowertrainPurchases(bool isCancelOrPurchase)
	{
		PurchaseManager.shoppingCart.RemoveCategoryFromCart(PurchaseCategory.Powertrain, isCancelOrPurchase);
	}

	/// <summary>
	/// Suspension is the one category that can be removed for a single side; Both is the default.
	/// </summary>
	public void RemoveSuspensionPurchases(bool isCancelOrPurchase, FrontOrRear side = FrontOrRear.Both)
	{
		PurchaseManager.shoppingCart.RemoveCategoryFromCart(PurchaseCategory.Suspension, isCancelOrPurchase, side);
	}

	public void RemoveTiresPurchases(bool isCancelOrPurchase)
	{
		PurchaseManager.shoppingCart.RemoveCategoryFromCart(PurchaseCategory.Tires, isCancelOrPurchase);
	}
}
