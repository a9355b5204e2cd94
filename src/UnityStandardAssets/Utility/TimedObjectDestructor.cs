/*
 * Destroys its own GameObject m_TimeOut seconds after Awake, optionally detaching its children
 * first so they outlive it.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        [SerializeField]
        private float m_TimeOut = 1f;

        [SerializeField]
        private bool m_DetachChildren;

        private void Awake()
        {
            // Invoke finds DestroyNow by name, so renaming that method silently stops the timer.
            base.Invoke("DestroyNow", this.m_TimeOut);
        }

        private void DestroyNow()
        {
            if (this.m_DetachChildren)
            {
                base.transform.DetachChildren();
            }
            UnityEngine.Object.DestroyObject(base.gameObject);
        }
    }
}
