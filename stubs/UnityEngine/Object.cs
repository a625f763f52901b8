// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null for destroyed objects, Instantiate and Destroy.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Object counts a destroyed instance as equal to null and as false, and passes cloning,
    /// deferred destruction and searches to EngineLoop.
    /// </summary>
    public class Object
    {
        private string m_name;
        internal bool destroyed;

        public string name
        {
            get { return this.GetName(); }
            set { this.SetName(value); }
        }

        internal Object Copy() { Object o = (Object)this.MemberwiseClone(); o.destroyed = false; return o; }
        internal virtual string GetName() { return this.m_name; }
        internal virtual void SetName(string v) { this.m_name = v; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed;
            bool bn = (object)b == null || b.destroyed;
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && this.destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return this.name + " (" + this.GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return EngineLoop.Clone(original); }

        public static void Destroy(Object obj) { EngineLoop.DestroyLater(obj); }
        /// <summary>
        /// Does nothing here, whereas Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(EngineLoop.FindActive(typeof(T)), o => (T)o); }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideInInspector : Attribute
    {
    }
}
