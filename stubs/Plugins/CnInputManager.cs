// Stand-in for the CN Controls asset's input manager: with no on-screen stick in use, it gives
// the engine's input axes, as the asset does.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        #region Axes
        /// <summary>
        /// The engine's axis of that name.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return Input.GetAxis(axisName);
        }

        public static float GetAxisRaw(string axisName)
        {
            return Input.GetAxisRaw(axisName);
        }
        #endregion
    }
}
