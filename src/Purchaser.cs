using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store client of gas_system: buys and restores the unlimited fuel through the store and
/// answers gas_system's callbacks.
/// </summary>
public class Purchaser : MonoBehaviour {

	public bool PurchaseEnable()
	{
		return StoreService.IsInitialized;
	}

	public void Purchase(string productId)
	{
		StoreService.Purchase(productId, GameState.GasSystem.gas_purchased_success, reason =>
		{
			if (reason == PurchaseFailureReason.UserCancelled) GameState.GasSystem.gas_purchased_cancel();
			else GameState.GasSystem.gas_purchased_fail();
		});
	}

	public void RestorePurchases()
	{
		StoreService.Restore(found =>
		{
			if (found) GameState.GasSystem.gas_restored_success();
			else GameState.GasSystem.nothing_to_restore();
		});
	}
}
