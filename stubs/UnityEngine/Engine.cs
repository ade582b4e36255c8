// Stand-in for the Unity engine's player loop: the objects of the scene, the calls into scripts (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        class PendingDestroy
        {
            public Object target;
            public float time;
        }

        static List<GameObject> s_objects = new List<GameObject>();
        static List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
        static List<Animator> s_animators = new List<Animator>();
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static List<PendingDestroy> s_pendingDestroy = new List<PendingDestroy>();
        static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static string s_pendingScene;
        static bool s_quitSent;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (!go.m_isAsset && !go.m_destroyed)
                {
                    result.Add(go);
                }
            }
            return result;
        }

        internal static Component CreateComponent(Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent asking for invalid type " + type);
            }
            return (Component)Activator.CreateInstance(type, true);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Animator)
            {
                s_animators.Add((Animator)c);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                return;
            }
            s_scripts.Add(mb);
            if (c.gameObject.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                CallMessage(mb, "Awake", null);
            }
            if (mb.m_enabled && !mb.m_live && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_live = true;
                CallMessage(mb, "OnEnable", null);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_live)
            {
                mb.m_live = false;
                CallMessage(mb, "OnDisable", null);
            }
        }

        static void Subtree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Subtree(child.gameObject, result);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Subtree(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed)
                    {
                        continue;
                    }
                    if (after && g.activeInHierarchy)
                    {
                        Wake(mb);
                    }
                    else if (!after)
                    {
                        Sleep(mb);
                        StopCoroutines(mb, r => true);
                    }
                }
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            HierarchyActiveChanged(go, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_enabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + withArg;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == 0 || (withArg && n == 1))
                    {
                        if (found == null || n == (withArg ? 1 : 0))
                        {
                            found = m;
                        }
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        internal static object InvokeByName(object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, arg != null);
            if (m == null)
            {
                return null;
            }
            return Call(target, m, arg);
        }

        static object Call(object target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static bool CallMessage(object target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, true);
            if (m == null)
            {
                return false;
            }
            object result = Call(target, m, arg);
            IEnumerator routine = result as IEnumerator;
            // Any message that returns an IEnumerator is run as a coroutine here, Awake and Update
            // included; Unity accepts a coroutine only for some messages, Start among them.
            if (routine != null && target is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)target, routine);
            }
            return true;
        }

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;
        }

        internal static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame(deltaTime);
            if (s_pendingScene != null)
            {
                SceneManagement.SceneManager.FinishLoad();
            }
            // Scripts are called in the order they were added; Unity sets no order between scripts
            // beyond its script execution order settings.
            MonoBehaviour[] scripts = s_scripts.ToArray();
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb.m_started && mb.m_awoken && Alive(mb))
                {
                    mb.m_started = true;
                    CallMessage(mb, "Start", null);
                }
            }
            // FixedUpdate runs exactly once per Step, just before Update; Unity calls it zero or
            // more times a frame, at its fixed timestep.
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.m_started && Alive(mb))
                {
                    CallMessage(mb, "FixedUpdate", null);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.m_started && Alive(mb))
                {
                    CallMessage(mb, "Update", null);
                }
            }
            RunInvokes();
            RunCoroutines(false);
            // The animation update: the live Animators play their states, their clips' events sent to the scripts.
            foreach (Animator a in s_animators.ToArray())
            {
                if (!a.m_destroyed && a.m_enabled && !a.gameObject.m_isAsset && a.gameObject.activeInHierarchy)
                {
                    a.Advance(Time.deltaTime);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.m_started && Alive(mb))
                {
                    CallMessage(mb, "LateUpdate", null);
                }
            }
            RunCoroutines(true);
            if (EngineHost.QuitRequested && !s_quitSent)
            {
                s_quitSent = true;
                foreach (MonoBehaviour mb in s_scripts.ToArray())
                {
                    if (Alive(mb))
                    {
                        CallMessage(mb, "OnApplicationQuit", null);
                    }
                }
            }
            RunDestroys(false);
            s_scripts.RemoveAll(mb => mb.m_destroyed);
            s_animators.RemoveAll(a => a.m_destroyed);
            s_objects.RemoveAll(go => go.m_destroyed);
        }

        internal static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_objects.Clear();
            s_scripts.Clear();
            s_animators.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_pendingDestroy.Clear();
            s_pendingScene = null;
            s_quitSent = false;
            Resources.ClearCache();
            Time.Reset();
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine is null");
                return null;
            }
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == owner && match(c))
                {
                    c.m_done = true;
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        static void Advance(Coroutine c)
        {
            c.m_waitTime = -1f;
            c.m_waitRealtime = -1f;
            c.m_waitFor = null;
            c.m_endOfFrame = false;
            c.m_frame = Time.frameCount;
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_done = true;
                    return;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0)
                    {
                        c.m_done = true;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is WaitForSeconds)
                {
                    c.m_waitTime = Time.time + ((WaitForSeconds)current).m_Seconds;
                }
                else if (current is WaitForSecondsRealtime)
                {
                    c.m_waitRealtime = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)current).waitTime;
                }
                else if (current is WaitForEndOfFrame)
                {
                    c.m_endOfFrame = true;
                }
                else if (current is Coroutine || current is AsyncOperation)
                {
                    c.m_waitFor = current;
                }
                else if (current is IEnumerator)
                {
                    c.m_stack.Push((IEnumerator)current);
                    continue;
                }
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_waitTime >= 0f && Time.time < c.m_waitTime)
            {
                return false;
            }
            if (c.m_waitRealtime >= 0f && Time.realtimeSinceStartup < c.m_waitRealtime)
            {
                return false;
            }
            Coroutine other = c.m_waitFor as Coroutine;
            if (other != null && !other.m_done)
            {
                return false;
            }
            AsyncOperation op = c.m_waitFor as AsyncOperation;
            if (op != null && !op.isDone)
            {
                return false;
            }
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done || c.m_owner.m_destroyed)
                {
                    c.m_done = true;
                    continue;
                }
                if (endOfFrame ? c.m_endOfFrame : (!c.m_endOfFrame && c.m_frame < Time.frameCount && Ready(c)))
                {
                    Advance(c);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.method = method;
            e.time = Time.time + time;
            e.repeat = repeat;
            s_invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Exists(e => e.owner == owner && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.owner.m_destroyed)
                {
                    s_invokes.Remove(e);
                    continue;
                }
                if (e.time > Time.time || !e.owner.gameObject.activeInHierarchy || !s_invokes.Contains(e))
                {
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    s_invokes.Remove(e);
                }
                InvokeByName(e.owner, e.method, null);
            }
        }

        // Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            PendingDestroy p = new PendingDestroy();
            p.target = obj;
            p.time = Time.time + t;
            s_pendingDestroy.Add(p);
        }

        static void RunDestroys(bool all)
        {
            foreach (PendingDestroy p in s_pendingDestroy.ToArray())
            {
                if (all || p.time <= Time.time)
                {
                    s_pendingDestroy.Remove(p);
                    if (!p.target.m_destroyed)
                    {
                        DestroyNow(p.target);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                List<GameObject> tree = new List<GameObject>();
                Subtree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    g.m_destroyed = true;
                }
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                DestroyComponent(comp);
                if (comp.gameObject != null)
                {
                    comp.gameObject.m_components.Remove(comp);
                }
                return;
            }
            obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Sleep(mb);
                if (mb.m_awoken)
                {
                    CallMessage(mb, "OnDestroy", null);
                }
                StopCoroutines(mb, r => true);
                CancelInvoke(mb, null);
            }
            c.m_destroyed = true;
        }

        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.transform.parent == null && !go.m_dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
        }
    }
}
