// Stand-ins for UnityEngine.AndroidJavaClass and AndroidJavaObject, the bridge to Java on Android. There is
// no Java VM here: every call throws, as the engine's does off Android.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal static Exception NoJava() { return new NotSupportedException("AndroidJavaObject is only supported on Android"); }

        public T Get<T>(string fieldName) { throw NoJava(); }
        public T Call<T>(string methodName, params object[] args) { throw NoJava(); }
        public void Call(string methodName, params object[] args) { throw NoJava(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) { throw NoJava(); }
    }
}
