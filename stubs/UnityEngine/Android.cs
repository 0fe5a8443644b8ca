// Stand-in for the Unity engine (Android bridge: AndroidJavaClass, AndroidJavaObject, AndroidJNIHelper): a stand-in
// for the phone. No call throws; each is logged as "[Android] Class.method(args)" and kept in AndroidBridge.Calls;
// answers come from AndroidBridge.Statics ("class.name" or "name" keys, which the player sets), else defaults;
// WechatPay is answered "unpaid" to AppMain.AndroidSendUnityToPay.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidBridge
    {
        /// <summary>Every Java call, as "Class.method(args)".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Java statics and call answers, keyed "class.name" or "name". SetStatic writes here too.</summary>
        public static readonly Dictionary<string, object> Statics = new Dictionary<string, object>();

        static AndroidBridge() => Reset();

        /// <summary>The phone as it starts: no calls yet, its storage folder, and its rotation sensor (the gyroAngle
        /// statics, as the app's Java side writes them) reading the phone held upright, facing ahead.</summary>
        internal static void Reset()
        {
            Calls.Clear();
            Statics.Clear();
            Statics["externalStorageDir"] = StandInSettings.DataFolder;
            Statics["gyroAngleX"] = 0.70710677f;
            Statics["gyroAngleW"] = -0.70710677f;
        }

        internal static void Record(string cls, string member, object[] args)
        {
            string call = cls + "." + member + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a is AndroidJavaObject j ? j.className : a ?? "null")) + ")";
            Debug.Log("[Android] " + call);
            Calls.Add(call);
        }

        internal static string Key(string cls, string name) => Statics.ContainsKey(cls + "." + name) ? cls + "." + name : name;

        // The answer set by the player, else the phone's default: SDK 22 (below 23, so no runtime permissions),
        // permissions granted, "" for strings, a new Java object named after the member for objects.
        internal static T Answer<T>(string cls, string name)
        {
            if (Statics.TryGetValue(Key(cls, name), out var v))
                return v is T t ? t : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
            object d = name == "getSDKVersion" ? 22 : name == "checkPermission" ? true
                : typeof(T) == typeof(string) ? "" : typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(name, null) : null;
            return d is T r ? r : default;
        }

        /// <summary>The app gains or loses the focus: OnApplicationFocus(bool) is sent to every active object.</summary>
        public static void SendFocus(bool focus)
        {
            Debug.Log("[Android] focus " + focus);
            foreach (var t in Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>()).ToList())
                t.SendMessage("OnApplicationFocus", focus, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (args != null && !(this is AndroidJavaClass)) AndroidBridge.Record(className, "<init>", args);
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidBridge.Record(className, methodName, args);
            // the phone's pay SDK never pays here: it answers the app as unpaid (UnitySendMessage to AppMain)
            if (methodName == "WechatPay") GameObject.Find("AppMain")?.SendMessage("AndroidSendUnityToPay", "支付未完成", SendMessageOptions.DontRequireReceiver);
        }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return AndroidBridge.Answer<T>(className, methodName); }
        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => AndroidBridge.Answer<T>(className, fieldName);
        public void SetStatic<T>(string fieldName, T val)
        {
            AndroidBridge.Record(className, "SetStatic", new object[] { fieldName, val });
            AndroidBridge.Statics[AndroidBridge.Key(className, fieldName)] = val;
        }
        public void Set<T>(string fieldName, T val) => AndroidBridge.Record(className, "Set", new object[] { fieldName, val });
        public IntPtr GetRawObject() => IntPtr.Zero;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) => default;
    }
}
