// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation: a coroutine that yields it goes on
// once its request is done.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        public override float progress { get { return webRequest.isDone ? 1f : Math.Min(webRequest.downloadProgress, 0.99f); } }
    }
}
