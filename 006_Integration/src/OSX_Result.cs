/// <summary>
/// The macOS store's answer to initialisation. Without a store it has not succeeded.
/// </summary>
public class OSX_Result
{
    public class Error
    {
        public int code;
        public string description;
    }

    public bool IsSucceeded;
    public Error error = new Error { description = "No store on this platform" };
}
