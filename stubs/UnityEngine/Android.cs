// Stand-in for Unity's engine (UnityEngine): written from what src/ calls; not Unity's code.
using System;

namespace UnityEngine
{
    // The Android host in memory: UnityPlayer.currentActivity, whose intent is the launch intent
    // (EngineHost.LaunchExtras) and whose setResult code the host reads.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Dispose() { }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new NotSupportedException(className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "setResult") throw new NotSupportedException(className + "." + methodName);
            // Only the code is kept here, unlike Android's setResult, which also passes back the
            // Intent given with it. Extras put on any object go into the one launch-extras table.
            EngineHost.ResultCode = (int)args[0];
        }

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getIntent":
                    return (T)(object)new AndroidJavaObject("android.content.Intent");
                case "getStringExtra":
                    return (T)(object)(EngineHost.LaunchExtras.TryGetValue((string)args[0], out string v) ? v : null);
                case "putExtra":
                    EngineHost.LaunchExtras[(string)args[0]] = (string)args[1];
                    return (T)(object)this;
            }
            throw new NotSupportedException(className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
