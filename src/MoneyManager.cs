using System;
using System.Globalization;
using UnityEngine;

// The wallet and the money multiplier, kept in PlayerPrefs through SimplerAES, and the 30
// powertrain upgrade costs.
public static class MoneyManager
{
	private static int[] powertrainUpgradeCosts;

	public static int CurrentMoney
	{
		get { return int.Parse(Load("CurrentMoney", "0")); }
		private set { Save("CurrentMoney", value.ToString()); UpdateHud(); }
	}

	// Set when a multiplier is bought; 1 until then.
	public static float MoneyMultiplier
	{
		get { return float.Parse(Load("MoneyMultiplier", "1"), CultureInfo.InvariantCulture); }
		set { Save("MoneyMultiplier", value.ToString("R", CultureInfo.InvariantCulture)); UpdateHud(); }
	}

	public static void AddMoney(int amount)
	{
		CurrentMoney += amount;
	}

	public static void EarnMoney(int amount)
	{
		int earned = Mathf.CeilToInt(amount * MoneyMultiplier);
		AddMoney(earned);
		StatisticsManager.AddToTruckMoneyEarned(earned);
	}

	public static void SpendMoney(int amount)
	{
		CurrentMoney -= amount;
	}

	// UpdateManager's patched pricing once fetched, its inspector pricing before that.
	public static void CalculatePowertrainUpgradeCosts()
	{
		UpdateManager update = UpdateManager.Instance;
		PowertrainUpgradePricing pricing = update.rlPatch != null && update.rlPatch.powertrainPricings != null ? update.rlPatch.powertrainPricings : update.powertrainPricing;
		float fraction = 1f / pricing.steps;
		int[] costs = new int[30];
		for (int i = 1; i <= costs.Length; i++)
		{
			costs[i - 1] = (int)Math.Round(pricing.startingMoney * update.powertrainPricingCurve.Evaluate(fraction * i) * pricing.multiplier + pricing.addition);
		}
		powertrainUpgradeCosts = costs;
	}

	public static int[] GetPowertrainUpgradeCosts()
	{
		if (powertrainUpgradeCosts == null) CalculatePowertrainUpgradeCosts();
		return powertrainUpgradeCosts;
	}

	// A level's HUD shows the changed wallet and multiplier once the collected-money message has reached it.
	static void UpdateHud()
	{
		if (OnScreenMessageManager.Instance != null) OnScreenMessageManager.Instance.UpdateMoney();
	}

	static string Load(string key, string defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? new SimplerAES().Decrypt(PlayerPrefs.GetString(key)) : defaultValue;
	}

	static void Save(string key, string value)
	{
		PlayerPrefs.SetString(key, new SimplerAES().Encrypt(value));
	}
}
