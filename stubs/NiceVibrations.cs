// Stand-in for the NiceVibrations haptics plug-in and Unity's Handheld.Vibrate: each remembers its last call.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { None, Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        public static bool iOSInitialized;
        public static HapticTypes lastHaptic;
        public static void iOSInitializeHaptics() => iOSInitialized = true;
        public static void Haptic(HapticTypes type) => lastHaptic = type;
    }
}

namespace UnityEngine
{
    public static class Handheld
    {
        public static int vibrations;
        public static void Vibrate() => vibrations++;
    }
}
