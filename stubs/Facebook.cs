// Stand-in for the Facebook SDK's analytics: initialisation, app activation and logged events.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; internal set; }
        public static bool Activated { get; internal set; }
        public static List<string> Events = new List<string>();

        public static void Init(Action onInitComplete)
        {
            // Init here just marks the SDK initialised and calls back at once, with no platform
            // setup.
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Activated = true;
        public static void LogAppEvent(string name) => Events.Add(name);
    }
}

namespace Facebook.Unity.Mobile
{
    public interface IMobileFacebook { }
}
