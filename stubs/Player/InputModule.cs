// Stand-in for Unity's StandaloneInputModule: runs the Player's typed pointer commands inside a frame's Update, as Unity's event system does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    /// <summary>
    /// Sits on each scene's EventSystem object; its Update runs the queued pointer actions, so what
    /// they destroy goes at the end of that frame, before a scene they load is built.
    /// </summary>
    public class InputModule : MonoBehaviour
    {
        /// <summary>
        /// Actions that the next frame's Update runs.
        /// </summary>
        public static readonly Queue<Action> Pending = new Queue<Action>();

        private void Update()
        {
            while (Pending.Count > 0)
            {
                try
                {
                    Pending.Dequeue()();
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.GetBaseException().Message);
                }
            }
        }
    }
}
