// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (messages, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return this.m_gameObject; } }
        public Transform transform { get { return this.m_gameObject == null ? null : this.m_gameObject.transform; } }
        internal override string GetName() { return this.m_gameObject == null ? null : this.m_gameObject.name; }
        internal override void SetName(string v) { this.m_gameObject.name = v; }
        public T GetComponent<T>() { return this.m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return this.m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return this.m_gameObject.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return this.m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return this.m_gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        // A placeholder supplies the component with this enabled state (NGUI tweens wait to be played).
        internal virtual bool enabledWhenSupplied { get { return true; } }

        public bool enabled
        {
            get { return this.m_enabled; }
            set
            {
                if (value == this.m_enabled)
                {
                    return;
                }
                this.m_enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return this.m_enabled && this.m_gameObject != null && this.m_gameObject.activeInHierarchy; } }
    }

    /// <summary>
    /// Of MonoBehaviour's own members only StartCoroutine, StopAllCoroutines and print are here;
    /// Unity's class also has StopCoroutine, Invoke, CancelInvoke and more.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int steppedFrame = -1;
        internal bool done;
        internal Coroutine parent;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
