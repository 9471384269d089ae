// Stands in for Stan's Assets IOS Native StoreKit results: there is no store here, nothing is
// purchased.
namespace SA.Common.Models
{
    public class Error
    {
        public int Code { get; private set; }
        public string Message { get; private set; }
    }

    public class Result
    {
        public Error Error { get; private set; }

        public bool IsSucceeded
        {
            get { return Error == null; }
        }
    }
}

namespace SA.IOSNative.StoreKit
{
    using SA.Common.Models;

    public enum PurchaseState
    {
        Failed,
        Purchased,
        Restored,
        Deferred
    }

    public class PurchaseResult : Result
    {
        public string ProductIdentifier { get; private set; }
        public PurchaseState State { get; private set; }
    }
}
