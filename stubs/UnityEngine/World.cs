// Stand-in for Unity's player loop: object registry, messages, activation, destruction, Instantiate (engine stand-in; see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The live scene: every object, the message order and the deferred work of a frame.</summary>
    internal static class World
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Component> s_PendingAwake = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static int s_DeferDepth;

        internal static int AssetMode;
        internal static bool InFrame;
        internal static bool EndOfFramePassed;

        internal static void Register(GameObject go)
        {
            if (!go.m_IsAsset) s_Objects.Add(go);
        }

        internal static void Clear()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_PendingAwake.Clear();
            s_DestroyQueue.Clear();
            s_DeferDepth = 0;
            AssetMode = 0;
            InFrame = false;
            Coroutines.Clear();
        }

        internal static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null) yield return go;
            }
        }

        internal static List<GameObject> AllObjectsInHierarchyOrder()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Roots()) Collect(root.transform, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (Transform child in t.m_Children) Collect(child, list);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in AllObjectsInHierarchyOrder())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
                }
            }
        }

        /// <summary>Live scene components in creation order.</summary>
        internal static Component[] Components()
        {
            s_Components.RemoveAll(c => c.m_Destroyed);
            return s_Components.ToArray();
        }

        // Deferral of Awake/OnEnable while a scene is built or a copy is made.

        internal static void BeginDefer() { s_DeferDepth++; }

        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0) return;
            s_DeferDepth = 0;
            while (s_PendingAwake.Count > 0)
            {
                Component[] pending = s_PendingAwake.ToArray();
                s_PendingAwake.Clear();
                foreach (Component c in pending)
                {
                    c.m_PendingAwake = false;
                    if (!c.m_Destroyed && c.gameObject.activeInHierarchy) Activate(c);
                }
            }
        }

        // Components and activation

        internal static Component AddComponent(GameObject go, Type type, bool addRequired)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            if (type == typeof(Transform)) return go.transform;
            if (addRequired)
            {
                foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    {
                        if (t == null || t == typeof(Transform) || go.GetComponent(t) != null) continue;
                        Type concrete = t;
                        if (t == typeof(Collider)) concrete = typeof(BoxCollider);
                        else if (t == typeof(Renderer)) concrete = typeof(MeshRenderer);
                        AddComponent(go, concrete, true);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (!go.m_IsAsset)
            {
                s_Components.Add(c);
                if (s_DeferDepth > 0)
                {
                    c.m_PendingAwake = true;
                    s_PendingAwake.Add(c);
                }
                else if (go.activeInHierarchy)
                {
                    Activate(c);
                }
            }
            return c;
        }

        /// <summary>Awake (once) and OnEnable for a component whose object is active.</summary>
        internal static void Activate(Component c)
        {
            if (c.m_PendingAwake || c.m_Destroyed || c.gameObject.m_IsAsset) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour) Messages.Send(c, "Awake");
            }
            if (c.m_Destroyed || !c.gameObject.activeInHierarchy) return;
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.m_EnableCalled)
            {
                c.m_EnableCalled = true;
                Guarded(c.OnEngineEnable);
                if (c is MonoBehaviour) Messages.Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.m_EnableCalled) return;
            c.m_EnableCalled = false;
            Guarded(c.OnEngineDisable);
            if (c is MonoBehaviour) Messages.Send(c, "OnDisable");
        }

        /// <summary>Runs the action; an exception it throws is logged, as Unity logs one from a callback.</summary>
        internal static void Guarded(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || b.m_Destroyed || !b.m_Awoken || b.gameObject.m_IsAsset) return;
            if (b.enabled)
            {
                if (b.gameObject.activeInHierarchy) Activate(b);
            }
            else
            {
                Deactivate(b);
            }
        }

        /// <summary>Sends the activation change down the hierarchy (children that are themselves inactive are skipped).</summary>
        internal static void PropagateActivation(GameObject go, bool active)
        {
            if (go.m_IsAsset || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (active)
                {
                    if (go.activeInHierarchy) Activate(c);
                }
                else
                {
                    Deactivate(c);
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf) PropagateActivation(child.gameObject, active);
            }
        }

        // Destruction

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void ProcessDestroyQueue()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<Object> due = new List<Object>();
                for (int i = s_DestroyQueue.Count - 1; i >= 0; i--)
                {
                    if (s_DestroyQueue[i].Value <= Time.time + 1e-5f)
                    {
                        due.Insert(0, s_DestroyQueue[i].Key);
                        s_DestroyQueue.RemoveAt(i);
                    }
                }
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> subtree = new List<GameObject>();
            Collect(go.transform, subtree);
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    Deactivate(c);
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Awoken && c is MonoBehaviour && !c.m_Destroyed) Messages.Send(c, "OnDestroy");
                    c.m_Destroyed = true;
                }
            }
            foreach (GameObject g in subtree)
            {
                g.m_Destroyed = true;
                s_Objects.Remove(g);
            }
            if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
        }

        static void DestroyComponent(Component c)
        {
            Deactivate(c);
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (c.m_Awoken && c is MonoBehaviour && !c.m_Destroyed) Messages.Send(c, "OnDestroy");
            c.m_Destroyed = true;
            if (c.gameObject != null) c.gameObject.m_Components.Remove(c);
        }

        /// <summary>Destroys the scene's objects, all of them or those not kept by DontDestroyOnLoad.</summary>
        internal static void DestroyScene(bool keepDontDestroy)
        {
            foreach (GameObject root in Roots())
            {
                if (keepDontDestroy && root.m_DontDestroy) continue;
                if (!root.m_Destroyed) DestroyGameObject(root);
            }
        }

        // Instantiate

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component comp) srcGo = comp.gameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject result;
            BeginDefer();
            try
            {
                result = CopyHierarchy(srcGo, null, map, pairs);
                result.name = srcGo.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> pair in pairs) Serialization.CopyFields(pair.Key, pair.Value, map);
                if (position.HasValue) result.transform.position = position.Value;
                if (rotation.HasValue) result.transform.rotation = rotation.Value;
            }
            finally
            {
                EndDefer();
            }
            return (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject src, GameObject parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.Attach(parent.transform);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = AddComponent(go, c.GetType(), false);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.m_Children) CopyHierarchy(child.gameObject, go, map, pairs);
            return go;
        }
    }

    /// <summary>Finds and calls messages by name on a component's type and its base types (private ones too).</summary>
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Cache[type] = byName;
            }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    bool overridden = false;
                    foreach (MethodInfo seen in list)
                    {
                        if (seen.GetBaseDefinition() == m.GetBaseDefinition() && seen.GetParameters().Length == m.GetParameters().Length) overridden = true;
                    }
                    if (!overridden) list.Add(m);
                }
                if (list.Count > 0) break;
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        internal static MethodInfo FindCoroutineMethod(Type type, string name)
        {
            foreach (MethodInfo m in Find(type, name))
            {
                if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return m;
            }
            return null;
        }

        /// <summary>Calls the message with no argument; true when the component has it.</summary>
        internal static bool Send(Component c, string name) { return Invoke(c, name, null, false); }

        internal static bool Send(Component c, string name, object arg) { return Invoke(c, name, arg, true); }

        internal static bool Invoke(object c, string name, object arg, bool hasArg)
        {
            MethodInfo[] methods = Find(c.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo chosen = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    chosen = m;
                    break;
                }
            }
            if (chosen == null)
            {
                foreach (MethodInfo m in methods)
                {
                    if (m.GetParameters().Length == 0)
                    {
                        chosen = m;
                        break;
                    }
                }
            }
            if (chosen == null) chosen = methods[0];
            object[] args = null;
            ParameterInfo[] parameters = chosen.GetParameters();
            if (parameters.Length == 1)
            {
                Type pt = parameters[0].ParameterType;
                if (arg != null && !pt.IsInstanceOfType(arg))
                {
                    Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": the parameter does not fit.");
                    return true;
                }
                args = new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                object result = chosen.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb && !mb.m_Destroyed) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>SendMessage to every MonoBehaviour of the object; the number of receivers.</summary>
        internal static int SendToObject(GameObject go, string name, object arg)
        {
            int n = 0;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour && !c.m_Destroyed && Send(c, name, arg)) n++;
            }
            return n;
        }
    }
}
