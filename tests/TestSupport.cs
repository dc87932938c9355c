// Test support: the engine stand-in holds one scene per process, so tests run one at a time, each
// starting from an empty scene and empty saves, with the game's static state cleared.
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : System.IDisposable
{
	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Restart();
	}

	// A fresh start of the game: an empty scene and fresh statics, the saves read again from their file.
	protected static void Restart()
	{
		Engine.Reset();
		PurchaseManager.shoppingCart = new PurchaseManager.ShoppingCart();
		PurchaseManager.lastUpgrade = new PurchaseManager.LastUpgrade();
		PurchaseManager.paintUnlocks.Clear();
		PurchaseManager.upgradeUnlocks = null;
	}

	public void Dispose()
	{
		Engine.Reset();
	}
}
