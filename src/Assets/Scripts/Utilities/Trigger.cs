/*
 * Re-exposes a collider's trigger callbacks as inspector events that pass the entering, leaving or
 * staying collider to each listener. Start converts the three inspector-set events into collider
 * events once, and the physics callbacks then invoke those copies. An enter event is skipped when
 * an object comes back soon after an exit while sitting at the trigger's edge.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Utilities
{
    public class Trigger : MonoBehaviour
    {
        /// <summary>
        /// Event fired after enter the trigger by object
        /// </summary>
        public UnityEvent OnTriggerEnterAction;

        /// <summary>
        /// Event fired before exit the trigger by object
        /// </summary>
        public UnityEvent OnTriggerExitAction;

        /// <summary>
        /// Event fired while other objects are in the trigger
        /// </summary>
        public UnityEvent OnTriggerStayAction;

        private ColliderUnityEvent onTriggerEnterActionCollider;
        private ColliderUnityEvent onTriggerExitActionCollider;
        private ColliderUnityEvent onTriggerStayActionCollider;

        private float zColliderSize;
        private float exitTime;

        private void Start()
        {
            zColliderSize = GetComponent<MeshCollider>().bounds.size.z;
            // Only persistent listeners set in the inspector are copied, and only here, so
            // listeners added to the public events at runtime are never called.
            onTriggerEnterActionCollider = ColliderUnityEvent.CreateFromSimpleEvent(OnTriggerEnterAction);
            onTriggerExitActionCollider = ColliderUnityEvent.CreateFromSimpleEvent(OnTriggerExitAction);
            onTriggerStayActionCollider = ColliderUnityEvent.CreateFromSimpleEvent(OnTriggerStayAction);
        }

        private void OnTriggerEnter(Collider collider)
        {
            var distanceBetweenCenters = (transform.position - collider.transform.position).magnitude;
            // Estimates the gap as the centre distance minus the other collider's depth and half
            // of this trigger's depth. Example: centres 2.5 apart, other depth 1 and this depth 2
            // give 2.5 - 1 - 1 = 0.5.
            var distanceBetweenTriggers = distanceBetweenCenters - collider.bounds.size.z - zColliderSize / 2;

            // An entry within 3.5 s of the last exit with a gap from 0 to 1 is ignored. exitTime
            // starts at 0, so entries during the first 3.5 s of play get the same check.
            if (Math.Abs(Time.time - exitTime) <= 3.5f && distanceBetweenTriggers >= 0 && distanceBetweenTriggers <= 1 )
            {
                return;
            }
            Debug.Log("Enter");
            onTriggerEnterActionCollider.Invoke(collider);
        }

        private void OnTriggerExit(Collider collider)
        {
            exitTime = Time.time;
            onTriggerExitActionCollider.Invoke(collider);
        }

        private void OnTriggerStay(Collider collider)
        {
            onTriggerStayActionCollider.Invoke(collider);
        }

        /// <summary>
        /// Special event for collider
        /// </summary>
        private class ColliderUnityEvent : UnityEvent<Collider>
        {
            /// <summary>
            /// Create unity event from simple
            /// </summary>
            /// <param name="defEvent">original unity event</param>
            /// <returns>UnityEvent with enter collider</returns>
            public static ColliderUnityEvent CreateFromSimpleEvent(UnityEvent defEvent)
            {
                var newEvent = new ColliderUnityEvent();
                for (var i = 0; i < defEvent.GetPersistentEventCount(); i++)
                {
                    var target = defEvent.GetPersistentTarget(i);
                    // The method is found by name on the target's type and invoked with the
                    // collider as its only argument, so each listener method must take a single
                    // Collider parameter.
                    var method = target.GetType().GetMethod(defEvent.GetPersistentMethodName(i));
                    newEvent.AddListener((enterCol) => method.Invoke(target, new Collider[] { enterCol }));
                }

                return newEvent;
            }
        }
    }
}
