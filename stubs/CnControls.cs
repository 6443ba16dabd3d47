// Stand-in for the CnControls touch joystick package: a SimpleJoystick writes the virtual axes
// "Horizontal" and "Vertical" that CnInputManager.GetAxis reads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public class SimpleJoystick : MonoBehaviour
    {
        /// <summary>
        /// Stand-in only: the touch device's part, the stick pushed to (horizontal, vertical).
        /// </summary>
        public void SetStick(float horizontal, float vertical)
        {
            CnInputManager.axes["Horizontal"] = Mathf.Clamp(horizontal, -1, 1);
            CnInputManager.axes["Vertical"] = Mathf.Clamp(vertical, -1, 1);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SetStick(0, 0);
        }
    }
}
