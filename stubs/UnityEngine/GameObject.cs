// Stand-in for the Unity engine (UnityEngine): GameObject, its components and active state, and blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each object's components in a list that starts with its Transform, and adds objects
    /// created in a scene to EngineLoop's roots. Hierarchy activity is worked out by walking up the
    /// parent chain. Component look-ups skip destroyed components, and when nothing is found,
    /// placeholder objects get a component from EngineLoop.Supply.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal bool inScene;
        // A blank stand-in for a prefab that has no file: look-ups supply what is asked of it (see DESIGN).
        internal bool placeholder;
        private Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                this.AddComponent(t);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            this.m_transform = new Transform();
            this.m_transform.m_gameObject = this;
            this.components.Add(this.m_transform);
            if (inScene)
            {
                EngineLoop.roots.Add(this);
            }
        }

        public Transform transform { get { return this.m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return this.m_active; } }

        public bool activeInHierarchy
        {
            get { return this.inScene && !this.destroyed && this.ActiveInTree(); }
        }

        internal bool ActiveInTree()
        {
            for (Transform t = this.m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.m_active)
                {
                    return false;
                }
            }
            return true;
        }

        public void SetActive(bool value)
        {
            if (value == this.m_active)
            {
                return;
            }
            bool before = this.activeInHierarchy;
            this.m_active = value;
            EngineLoop.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)this.AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return EngineLoop.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)this.GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component c = this.Own(type);
            if (c == null && this.placeholder)
            {
                // When a placeholder lacks the type, it gets one from EngineLoop.Supply here,
                // whereas Unity's GetComponent returns null for a missing component.
                c = EngineLoop.Supply(this, type);
            }
            return c;
        }

        public T[] GetComponents<T>() { return this.components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        public T GetComponentInChildren<T>() { return this.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            this.Collect(type, includeInactive, found, true);
            if (found.Count == 0)
            {
                GameObject holder = this.PlaceholderBelow(includeInactive);
                if (holder != null)
                {
                    return holder.GetComponent(type);
                }
            }
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return this.GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            this.Collect(typeof(T), includeInactive, found, false);
            if (found.Count == 0)
            {
                GameObject holder = this.PlaceholderBelow(includeInactive);
                if (holder != null)
                {
                    found.Add(holder.GetComponent(typeof(T)));
                }
            }
            return found.FindAll(c => c != null).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInParent<T>() { return (T)(object)this.GetComponentInParent(typeof(T)); }

        /// <summary>
        /// This walk ignores whether each object is active, unlike Unity's GetComponentInParent
        /// without includeInactive, which returns components only from active objects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = this.m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_gameObject.Own(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        internal Component Own(Type type)
        {
            foreach (Component c in this.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        // Components of a type in this object and below, depth first; inactive objects only when asked.
        internal void Collect(Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            if (!includeInactive && this.inScene && !this.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in this.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    found.Add(c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in this.m_transform.children)
            {
                child.m_gameObject.Collect(type, includeInactive, found, firstOnly);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }

        // This object when it is a placeholder, else the first placeholder root below it (active ones unless asked).
        internal GameObject PlaceholderBelow(bool includeInactive)
        {
            if (!includeInactive && this.inScene && !this.activeInHierarchy)
            {
                return null;
            }
            if (this.placeholder)
            {
                return this;
            }
            foreach (Transform child in this.m_transform.children)
            {
                GameObject g = child.m_gameObject.PlaceholderBelow(includeInactive);
                if (g != null)
                {
                    return g;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, object value) { EngineLoop.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Send(this, methodName, value, options); }
    }
}
