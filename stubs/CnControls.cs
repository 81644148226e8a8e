// Small working replacement for the CN Controls on-screen joystick package (namespace CnControls):
// the current value of each named joystick axis, 0 while none is pushed. SetAxis is the start's
// member: its `joystick` command pushes or releases an axis.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        internal static void Reset() { axes.Clear(); }
    }
}
