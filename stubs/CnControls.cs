// Stand-in for CN Controls (CnControls): the virtual joysticks' axes, as the device sets them.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }
    }
}
