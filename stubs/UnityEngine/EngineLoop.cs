// Stand-in for the Unity engine (UnityEngine): the player loop that runs frames, messages, coroutines and the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static float fixedTime;
        private static int bindDepth;

        // Exceptions thrown by scripts during messages and coroutines (Unity logs them and carries on).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static GameObject[] GetRootGameObjects() { return roots.FindAll(g => !g.destroyed).ToArray(); }

        // Runs one frame: FixedUpdate steps, Start of new scripts, Update, coroutines, LateUpdate, then the destroys.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            RunStarts();
            fixedTime += deltaTime;
            Time.inFixedStep = true;
            // No cap on fixed steps per frame here: a deltaTime of 1 with fixedDeltaTime 0.02 runs
            // 50 FixedUpdate passes in one frame, whereas Unity limits that catch-up by
            // Time.maximumDeltaTime.
            while (fixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.inFixedStep = false;
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // Clears the world (each root destroyed with its messages), the clock, loaded assets and cached prefs.
        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray())
            {
                DestroyNow(g);
            }
            roots.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Exceptions.Clear();
            fixedTime = 0f;
            Time.Reset();
            Application.quitRequested = false;
            Resources.cache.Clear();
            PlayerPrefs.values = null;
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in pendingStart.ToArray())
            {
                if (mb.destroyed)
                {
                    pendingStart.Remove(mb);
                }
                else if (mb.isActiveAndEnabled)
                {
                    pendingStart.Remove(mb);
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    Call(mb, message, null);
                }
            }
        }

        // A message method of the script's class or its bases, private ones too (null when none).
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition)
                        {
                            m = mi;
                            break;
                        }
                    }
                }
                methods[key] = m;
            }
            return m;
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            object[] args = null;
            if (arg != null || m == null)
            {
                MethodInfo m1 = FindMethod(mb.GetType(), name, 1);
                if (m1 != null)
                {
                    m = m1;
                    args = new object[] { arg };
                }
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                // Any message method that returns an IEnumerator is started as a coroutine, Awake
                // and Update included; Unity runs Start that way but not Awake or Update.
                IEnumerator r = m.Invoke(mb, args) as IEnumerator;
                if (r != null)
                {
                    StartCoroutine(mb, r);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            return true;
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    received |= Call(mb, name, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            return AddComponent(go, type, false);
        }

        private static Component AddComponent(GameObject go, Type type, bool supplied)
        {
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            if (supplied && c is Behaviour)
            {
                ((Behaviour)c).m_enabled = ((Behaviour)c).enabledWhenSupplied;
            }
            go.components.Add(c);
            Bind(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.inScene)
            {
                behaviours.Add(mb);
                if (go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            return c;
        }

        // What a placeholder gives on a look-up that finds nothing: the component, added to it.
        internal static Component Supply(GameObject go, Type type)
        {
            // Unity's GetComponent gives null when nothing matches; here a placeholder instead
            // gets a new component of that type, enabled as enabledWhenSupplied says.
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            return AddComponent(go, type, true);
        }

        internal static GameObject BlankChild(GameObject parent, string name)
        {
            GameObject g = new GameObject(name, parent.inScene);
            g.placeholder = true;
            g.transform.SetParent(parent.transform, false);
            return g;
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.m_enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable", null);
                if (!mb.started && !pendingStart.Contains(mb))
                {
                    pendingStart.Add(mb);
                }
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable", null);
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (after != before)
            {
                Walk(go, after);
            }
        }

        private static void Walk(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                if (active)
                {
                    Wake(mb);
                }
                else
                {
                    Sleep(mb);
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.m_gameObject.m_active)
                {
                    Walk(child.m_gameObject, active);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_enabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        internal static void DestroyLater(Object o)
        {
            if ((object)o != null)
            {
                pendingDestroy.Add(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Walk(go, false);
                }
                Transform p = go.transform.m_parent;
                if (p != null)
                {
                    p.children.Remove(go.transform);
                }
                roots.Remove(go);
                Dispose(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying a Transform is not allowed.");
            }
            else if (c != null)
            {
                Retire(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        // A component's end: a script is disabled, its coroutines stop, it gets OnDestroy if it woke and leaves the loop.
        private static void Retire(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Sleep(mb);
                StopCoroutines(mb, co => true);
                if (mb.awoken && !mb.destroyed)
                {
                    Call(mb, "OnDestroy", null);
                }
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        private static void Dispose(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Retire(c);
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
            {
                Dispose(child.m_gameObject);
            }
        }

        internal static Object[] FindActive(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject g in roots.ToArray())
            {
                g.Collect(type, false, found, false);
            }
            return found.ToArray();
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                co.steppedFrame = Time.frameCount;
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    more = false;
                }
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object cur = co.routine.Current;
                if (cur is IEnumerator)
                {
                    cur = StartCoroutine(co.owner, (IEnumerator)cur);
                }
                co.wait = cur;
                WaitForSeconds w = cur as WaitForSeconds;
                if (w != null)
                {
                    co.resumeAt = Time.time + w.seconds;
                }
                Coroutine child = cur as Coroutine;
                // Only a Coroutine or a WaitForSeconds is waited on: any other yielded value, null
                // included, resumes at the next frame's coroutine pass, so an object Unity would
                // wait on until it completes, such as an AsyncOperation, waits just one frame
                // here.
                if (child == null || !child.done)
                {
                    if (child != null)
                    {
                        child.parent = co;
                    }
                    return;
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine p = co.parent;
            if (p != null && !p.done && p.wait == co)
            {
                Step(p);
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.steppedFrame == Time.frameCount)
                {
                    continue;
                }
                Coroutine child = co.wait as Coroutine;
                WaitForSeconds w = co.wait as WaitForSeconds;
                if ((child != null && !child.done) || (w != null && Time.time < co.resumeAt))
                {
                    continue;
                }
                Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == (object)owner && which(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        // ---- binding of a component's reference fields before Awake

        private static bool IsStandIn(Type t)
        {
            string a = t.Assembly.GetName().Name;
            return a == "UnityEngine" || a == "NGUI";
        }

        private static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        /// <summary>
        /// Unity sets no reference fields when it adds or clones a component; here a null
        /// GameObject or Component field is filled through AutoBind, or on a placeholder from the
        /// child named like the field, before Awake runs.
        /// </summary>
        private static void Bind(Component c)
        {
            if (bindDepth > 3)
            {
                return;
            }
            bindDepth++;
            try
            {
                for (Type t = c.GetType(); t != null && !IsStandIn(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(GameObject).IsAssignableFrom(f.FieldType) && !typeof(Component).IsAssignableFrom(f.FieldType))
                        {
                            // A prefab's serialized list or array is never null once loaded; a placeholder's is empty.
                            if (c.gameObject.placeholder && Serialized(f) && f.GetValue(c) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                            {
                                f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                            }
                            continue;
                        }
                        if ((Object)f.GetValue(c) != null)
                        {
                            continue;
                        }
                        Attribute bind = null;
                        foreach (Attribute a in f.GetCustomAttributes(true))
                        {
                            if (a.GetType().Name == "AutoBindAttribute")
                            {
                                bind = a;
                            }
                        }
                        Object v = null;
                        if (bind != null)
                        {
                            v = AutoBind(c, f, bind);
                        }
                        else if (c.gameObject.placeholder && Serialized(f))
                        {
                            v = Pick(c.transform.Find(f.Name), f.FieldType);
                        }
                        if (v != null)
                        {
                            f.SetValue(c, v);
                        }
                    }
                }
            }
            finally
            {
                bindDepth--;
            }
        }

        private static Object Pick(Transform t, Type type)
        {
            if (t == null)
            {
                return null;
            }
            if (type == typeof(GameObject))
            {
                return t.gameObject;
            }
            return t.gameObject.GetComponent(type);
        }

        private static object Member(object o, string name)
        {
            PropertyInfo p = o.GetType().GetProperty(name);
            if (p != null)
            {
                return p.GetValue(o, null);
            }
            FieldInfo f = o.GetType().GetField(name);
            return f == null ? null : f.GetValue(o);
        }

        // [AutoBind(path, range)]: Transform.Find(path) from the component (field name when empty); the other ranges
        // look from the root first; InProject loads the asset at path.
        private static Object AutoBind(Component c, FieldInfo f, Attribute bind)
        {
            string path = (Member(bind, "path") ?? Member(bind, "name")) as string;
            if (string.IsNullOrEmpty(path))
            {
                path = f.Name;
            }
            object range = Member(bind, "bindRange");
            string r = range == null ? "InChildren" : range.ToString();
            if (r == "InProject")
            {
                Object asset = Resources.Load(path, typeof(GameObject));
                GameObject g = asset as GameObject;
                return g == null || f.FieldType == typeof(GameObject) ? asset : g.GetComponent(f.FieldType);
            }
            Transform found = null;
            if (r != "InChildren")
            {
                Transform root = c.transform.root;
                found = path.Contains("/") ? root.Find(path) : Deep(root, path);
            }
            return Pick(found ?? c.transform.Find(path), f.FieldType);
        }

        // The first object named so below, without making any.
        private static Transform Deep(Transform from, string name)
        {
            foreach (Transform child in from.children)
            {
                Transform found = child.name == name && !child.destroyed ? child : Deep(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ---- Instantiate

        internal static Object Clone(Object original)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map, 0);
            }
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                Bind(p.Value);
                if (p.Value is MonoBehaviour)
                {
                    behaviours.Add((MonoBehaviour)p.Value);
                }
            }
            if (root.activeInHierarchy)
            {
                Walk(root, true);
            }
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(src.name, true);
            g.m_active = src.m_active;
            g.placeholder = src.placeholder;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = g;
                g.components.Add(n);
                if (c is Behaviour)
                {
                    ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                }
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed)
                {
                    continue;
                }
                GameObject cg = CloneTree(child.m_gameObject, map, pairs);
                roots.Remove(cg);
                cg.transform.m_parent = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        // Copies what Unity serializes (public or [SerializeField] fields), references into the clone remapped.
        private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v;
                    if (Serialized(f) && CopyValue(f.GetValue(src), map, depth, out v))
                    {
                        f.SetValue(dst, v);
                    }
                }
            }
        }

        private static bool CopyValue(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            // A null stays null in the clone, while Unity's serializer turns a null string into an
            // empty one and a null field of a serializable class into a new instance.
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return true;
            }
            if (v is Object)
            {
                object m;
                if (map.TryGetValue(v, out m))
                {
                    result = m;
                }
                return true;
            }
            Type type = v.GetType();
            if (v is Array)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (CopyValue(a.GetValue(i), map, depth, out e))
                    {
                        n.SetValue(e, i);
                    }
                }
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v)
                {
                    object ce;
                    n.Add(CopyValue(e, map, depth, out ce) ? ce : null);
                }
                result = n;
                return true;
            }
            // Nested serializable objects more than seven levels below the component are not
            // copied and keep what their constructor sets (or null in a list or array), unlike
            // Unity, whose serializer goes down to its own limit of ten levels.
            if (depth < 7 && type.IsSerializable && !type.IsGenericType && !(v is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                object n = Activator.CreateInstance(type, true);
                CopyFields(v, n, map, depth + 1);
                result = n;
                return true;
            }
            return false;
        }
    }
}
