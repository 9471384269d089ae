/*
 * Serializable record of one restored purchase: ids, receipt, validation outcome and expiry state.
 */
using System;

[Serializable]
public class RestoredTransactionInfo
{
	public string transactionId;
	public string encryptedReceipt;
	public bool wasValidated;
	public string error;
	public string productId;
	public long expirationDate;
	public bool wasCancelledOrExpired;
}
