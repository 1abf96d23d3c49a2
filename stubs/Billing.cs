// Stand-in for the store's billing service (in-app purchases). It answers unpaid: a purchase fails
// and a restore finds nothing. Only a test's own call to SetOwnedByTest can mark a product owned;
// nothing is saved, and no start, setting or scene calls it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
	static readonly HashSet<string> owned = new HashSet<string>();

	public static void SetOwnedByTest (string productId, bool isOwned)
	{
		if (isOwned)
		{
			owned.Add(productId);
		}
		else
		{
			owned.Remove(productId);
		}
	}

	/// <summary>
	/// Reports whether the product is owned after the purchase: only one a test has marked.
	/// </summary>
	public static void Purchase (string productId, Action<bool> done)
	{
		Debug.Log("billing: purchase " + productId + (owned.Contains(productId) ? " owned" : " failed"));
		done(owned.Contains(productId));
	}

	public static void Restore (string productId, Action<bool> done)
	{
		Debug.Log("billing: restore " + productId + (owned.Contains(productId) ? " owned" : " found nothing"));
		done(owned.Contains(productId));
	}
}
