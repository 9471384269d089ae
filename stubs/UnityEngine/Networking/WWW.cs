// Stand-in for UnityEngine.WWW and WWWForm: WWW starts a GET through UnityWebRequest (so it follows
// UNITY_WEB_HOSTS) and a coroutine that yields it waits until it is done. WWWForm builds a URL-encoded form.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone { get { return request.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return request.downloadProgress; } }
        public string error { get { return isDone ? request.error : null; } }
        public byte[] bytes { get { return isDone ? request.downloadHandler.data : null; } }
        public string text { get { return isDone ? request.downloadHandler.text : null; } }
        public Dictionary<string, string> responseHeaders { get { return request.responseHeaders; } }

        // As in the engine, every read makes a new texture from the loaded bytes.
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (bytes != null)
                texture.LoadImage(bytes);
        }

        public void Dispose()
        {
            request.Dispose();
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s.Replace("+", " "));
        }
    }

    public class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            fields.Append(fields.Length > 0 ? "&" : "").Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
    }
}
