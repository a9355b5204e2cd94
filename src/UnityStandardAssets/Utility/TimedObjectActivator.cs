/*
 * Schedules timed actions on objects listed in the inspector. In Awake, Activate, Deactivate and
 * ReloadLevel entries each start a coroutine that waits the entry's delay and then acts. Destroy
 * entries hand the target to Destroy along with that delay. Every delay counts from the moment
 * Awake runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectActivator : MonoBehaviour
    {
        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call
        }

        [Serializable]
        public class Entry
        {
            public GameObject target;

            public Action action;

            public float delay;
        }

        [Serializable]
        public class Entries
        {
            public Entry[] entries;
        }

        public TimedObjectActivator.Entries entries = new TimedObjectActivator.Entries();

        private void Awake()
        {
            foreach (TimedObjectActivator.Entry entry in this.entries.entries)
            {
                switch (entry.action)
                {
                    case TimedObjectActivator.Action.Activate:
                        base.StartCoroutine(this.Activate(entry));
                        break;
                    case TimedObjectActivator.Action.Deactivate:
                        base.StartCoroutine(this.Deactivate(entry));
                        break;
                    case TimedObjectActivator.Action.Destroy:
                        // No coroutine is needed here because Destroy takes the delay itself.
                        UnityEngine.Object.Destroy(entry.target, entry.delay);
                        break;
                    case TimedObjectActivator.Action.ReloadLevel:
                        base.StartCoroutine(this.ReloadLevel(entry));
                        break;
                }
            }
        }

        private IEnumerator Activate(TimedObjectActivator.Entry entry)
        {
            // WaitForSeconds uses scaled time, so a timeScale of 0 holds the action back.
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(true);
            yield break;
        }

        private IEnumerator Deactivate(TimedObjectActivator.Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(false);
            yield break;
        }

        private IEnumerator ReloadLevel(TimedObjectActivator.Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // Reloads, by name, the first currently loaded scene. When several scenes are loaded,
            // this may not be the scene that holds this object.
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
            yield break;
        }
    }
}
