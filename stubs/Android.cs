// Stand-in for Unity's Android bridge and the game's Android activity: calls are logged and kept;
// "showVideo" stands for the activity's rewarded video and answers the game on the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal static AndroidJavaObject activity = new AndroidJavaObject();
        public static List<string> calls = new List<string>();

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)activity;

        public void Call(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args ?? new object[0]) + ")";
            Debug.Log("Android activity: " + call);
            calls.Add(call);
            if (methodName == "showVideo")
                Host.later.Add(() => GameObject.Find("GameManager")?.SendMessage("watchVideoSuccess"));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
