// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null for destroyed objects, Instantiate and Destroy.
using System;

namespace UnityEngine
{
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

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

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

        public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return EngineLoop.Clone(original, parent); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = EngineLoop.Clone(original, null);
            Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineLoop.Clone(original, parent); }

        public static void Destroy(Object obj) { EngineLoop.DestroyLater(obj, 0f); }
        public static void Destroy(Object obj, float t) { EngineLoop.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindActive(type); }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61,
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { this.m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
