using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buys and restores the store items; a purchase is processed only once the store confirms it.
/// </summary>
public class Purchaser : MonoBehaviour
{
	public List<StoreItem> m_Items = new List<StoreItem>();

	public event System.Action<string, StoreItem> OnPurchaseProcessed;

	public void BuyProductID(string productId)
	{
		if (AppStore.Purchase(productId))
		{
			ProcessPurchase(productId);
		}
		else
		{
			Debug.Log("Purchase failed: " + productId);
		}
	}

	public void RestorePurchase()
	{
		foreach (var productId in AppStore.s_Bought)
		{
			ProcessPurchase(productId);
		}
	}

	void ProcessPurchase(string productId)
	{
		if (OnPurchaseProcessed != null)
		{
			OnPurchaseProcessed(productId, m_Items.Find(item => item.m_ProductId == productId));
		}
	}
}
