// Stands in for RestSharp.Contrib.HttpUtility of old RestSharp: the decoding is the framework's.
using System.Net;

namespace RestSharp.Contrib
{
    public static class HttpUtility
    {
        public static string HtmlDecode(string s)
        {
            return WebUtility.HtmlDecode(s);
        }
    }
}
