/*
 * Serializable shape of an Apple app receipt response: a status code, a receipt carrying its
 * in-app purchase list and original purchase details, and a separate latest list of purchase
 * entries, with every date and flag held as a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AppleAppReceipt {
    public int status;
    public Receipt receipt;

    [SerializeField] public List<IAPs> latest_receipt_info;

    [Serializable]
    public class Receipt {
        public List<IAPs> in_app;
        public string original_purchase_date_ms;
        public string original_application_version;
    }

    [Serializable]
    public class IAPs {
        public string is_trial_period;
        public string product_id;
        public string purchase_date;
        public string purchase_date_ms;
        public string expires_date_ms;
        public string cancellation_date;
    }
}
