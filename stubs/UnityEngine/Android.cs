// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: the desktop player has no Java, so every call does
// nothing and returns the default of its type (null objects, 0, null strings). They are only reached on Android.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
