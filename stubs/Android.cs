// Stand-in for the Android device behind Unity's AndroidJavaClass and AndroidJavaObject: a Java
// object keeps the calls made on it, Intent's constants read as Android names them, and the
// activity's startActivity prints the intent instead of opening a share sheet.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return this is T self ? self : default;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (methodName == "startActivity")
            {
                var intent = (AndroidJavaObject)args[0];
                Console.WriteLine("startActivity: " + string.Join(", ", intent.calls.Select(c => c.method + " " + string.Join(" = ", c.args))));
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>
        /// Intent's ACTION_X and EXTRA_X are "android.intent.action.X" and
        /// "android.intent.extra.X"; UnityPlayer's currentActivity is the running activity.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            var parts = fieldName.Split('_', 2);
            return (T)(object)("android.intent." + parts[0].ToLowerInvariant() + "." + parts[1]);
        }
    }
}
