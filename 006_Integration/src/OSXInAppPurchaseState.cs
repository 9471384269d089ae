/*
 * The outcome of an in-app purchase, numbered 0 to 3.
 */
using UnityEngine;

public enum OSXInAppPurchaseState
{
	Purchased = 0,
	Failed = 1,
	Deferred = 2,
	Restored = 3,
}
