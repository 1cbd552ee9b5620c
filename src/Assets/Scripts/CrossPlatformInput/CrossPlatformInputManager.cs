using UnityEngine;

namespace Assets.Scripts.CrossPlatformInput
{
    /// <summary>
    /// Input axes for every platform
    /// </summary>
    public static class CrossPlatformInputManager
    {
        /// <summary>
        /// The value of the named input axis
        /// </summary>
        public static float GetAxis(string name)
        {
            return Input.GetAxis(name);
        }
    }
}
