/*
 * Serializable shape holding a status code and one receipt's product id, expiry and cancellation
 * strings.
 */
using System;
using UnityEngine;

[Serializable]
public class AppleTransactionReceipt {
    public int status;
    public Receipt receipt;

    [Serializable]
    public class Receipt {
        public string product_id;
        
        public string expires_date;
        public string cancellation_date;
    }
}
