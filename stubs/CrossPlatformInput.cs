// A plain stand-in for the Standard Assets' cross-platform input (the on-screen stick), outside
// code that is not on these machines: the host sets the axes that the scripts read.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
        public static void SetAxisValue(string name, float value) { axes[name] = value; }
    }

    /// <summary>The on-screen controls; ShowStick shows or hides the stick.</summary>
    public class MobileControlRig : MonoBehaviour
    {
        public GameObject stick;
        public void ShowStick(bool show) { stick.SetActive(show); }
    }
}
