/// <summary>
/// A transaction reported by the macOS store. This build has no store, so a response that nothing
/// filled in reads as failed, not as purchased.
/// </summary>
public class OSXStoreKitResponse
{
    public OSXInAppPurchaseState state = OSXInAppPurchaseState.Failed;
    public string productIdentifier = "";
    public string error = "No store on this platform";
}
