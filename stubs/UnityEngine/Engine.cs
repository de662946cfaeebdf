// Engine stand-in: the frame loop. Stand-in only: the host and the tests call Engine.Tick() to run one frame
// of simulated time; life-cycle messages are sent by reflection on the methods' names, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Runs once a frame after FixedUpdate: the physics stand-in hooks its step here.</summary>
        public static event Action PhysicsStep;

        public static bool InFrame { get; private set; }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(o => !o.destroyed).ToList();
        }

        /// <summary>The root objects of the running scene, in creation order.</summary>
        public static GameObject[] RootObjects()
        {
            return objects.Where(o => !o.destroyed && !o.isAsset && ReferenceEquals(o.transform.parent, null)).ToArray();
        }

        /// <summary>Runs a number of frames.</summary>
        public static void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Tick();
            }
        }

        /// <summary>Runs frames until the given simulated seconds have passed.</summary>
        public static void Wait(float seconds)
        {
            float until = Time.unscaledTime + seconds - 0.0001f;
            do
            {
                Tick();
            }
            while (Time.unscaledTime < until);
        }

        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update with coroutines, LateUpdate, end of frame.</summary>
        public static void Tick()
        {
            InFrame = true;
            // Each frame here lasts exactly fixedDeltaTime of simulated time, realtimeSinceStartup
            // included, and runs exactly one FixedUpdate and one physics step while timeScale is
            // above zero; Unity's frames take wall-clock time and run as many fixed steps, zero or
            // more, as scaled time has gained since the last frame.
            float step = Time.fixedDeltaTime;
            Time.frameCount++;
            Time.unscaledDeltaTime = step;
            Time.unscaledTime += step;
            Time.realtimeSinceStartup += step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            RunStarts();
            if (Time.timeScale > 0f)
            {
                Time.fixedTime += Time.deltaTime;
                Broadcast("FixedUpdate");
                PhysicsStep?.Invoke();
            }
            RunStarts();
            Broadcast("Update");
            ResumeCoroutines(c => !(c.waitingOn is WaitForEndOfFrame));
            foreach (AsyncOperation op in operations.ToList())
            {
                op.Step();
                if (op.isDone)
                {
                    operations.Remove(op);
                }
            }
            Broadcast("LateUpdate");
            Event.SendGUI();
            ResumeCoroutines(c => c.waitingOn is WaitForEndOfFrame);
            ProcessDestroys();
            Input.EndFrame();
            InFrame = false;
            SceneManagement.SceneManager.FinishPendingLoad();
        }

        internal static void AddOperation(AsyncOperation op)
        {
            operations.Add(op);
        }

        private static IEnumerable<Behaviour> ActiveBehaviours()
        {
            // Objects are visited in creation order and components in the order they were added,
            // so message order between scripts is fixed here; Unity guarantees no order between
            // scripts unless an execution order is set.
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToList())
                {
                    if (c is Behaviour b && !c.destroyed && b.enabled && c.awoken)
                    {
                        yield return b;
                    }
                }
            }
        }

        private static void RunStarts()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                List<Behaviour> pending = ActiveBehaviours().Where(b => !b.started).ToList();
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (Behaviour b in pending)
                {
                    if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                    {
                        b.started = true;
                        object result = Call(b, "Start");
                        if (result is IEnumerator routine && b is MonoBehaviour mb)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        /// <summary>Sends a message to every active and enabled behaviour that has started.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour b in ActiveBehaviours().ToList())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Send(b, message, args);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length == argCount ? 0 : 1)
                    .FirstOrDefault(m => m.GetParameters().Length <= argCount);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method by name on a component, as Unity's messages do; returns what it returned.</summary>
        public static object Call(Component target, string name, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method == null)
            {
                return null;
            }
            object[] pass = args.Take(method.GetParameters().Length).ToArray();
            try
            {
                return method.Invoke(target, pass);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Sends a message; true when the component has a method of that name.</summary>
        public static bool Send(Component target, string name, params object[] args)
        {
            if (FindMethod(target.GetType(), name, args.Length) == null)
            {
                return false;
            }
            Call(target, name, args);
            return true;
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                Send(c, "OnEnable");
            }
        }

        /// <summary>Wakes and enables every component in a hierarchy that has just become active.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                AwakeAndEnable(c);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        /// <summary>Disables the behaviours of a hierarchy that has just become inactive, and stops its coroutines.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is Behaviour b && b.enabled && c.awoken)
                {
                    Send(c, "OnDisable");
                }
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        // As in Unity, the object goes at the end of the frame (code run between ticks, such as the host's input, is the
        // next frame's): until then it stays active, and what it starts in its last moments starts.
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void ProcessDestroys()
        {
            foreach (var pair in pendingDestroy.ToList())
            {
                if (pair.Value <= Time.time + 0.0001f)
                {
                    pendingDestroy.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToList())
                {
                    if (c.awoken)
                    {
                        Send(c, "OnDestroy");
                    }
                    ForgetComponent(c);
                }
                go.transform.SetParent(null, false);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Unity refuses to destroy a Transform and logs an error, whereas this stub
                // destroys the whole GameObject that owns it.
                if (c is Transform)
                {
                    DestroyNow(c.gameObject);
                    return;
                }
                if (c is Behaviour b && b.enabled && c.awoken && c.gameObject.activeInHierarchy)
                {
                    Send(c, "OnDisable");
                }
                if (c.awoken)
                {
                    Send(c, "OnDestroy");
                }
                ForgetComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void ForgetComponent(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        private static bool IsWaiting(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _:
                    return co.resumeFrame >= Time.frameCount || Time.time < co.resumeTime - 0.0001f;
                case Coroutine inner:
                    return !inner.done;
                case AsyncOperation op:
                    return !op.isDone;
                case CustomYieldInstruction custom:
                    return custom.keepWaiting;
                default:
                    return co.resumeFrame >= Time.frameCount;
            }
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || !phase(co) || IsWaiting(co))
                {
                    continue;
                }
                Advance(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = current;
                co.resumeFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    co.resumeTime = Time.time + wait.seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        /// <summary>Stand-in only: destroys every object and forgets all state, so that a test starts clean.</summary>
        public static void Reset()
        {
            bool wasInFrame = InFrame;
            InFrame = false;
            foreach (GameObject go in objects.Where(o => ReferenceEquals(o.transform.parent, null)).ToList())
            {
                DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            operations.Clear();
            Input.Clear();
            Time.timeScale = 1f;
            InFrame = wasInFrame;
        }
    }
}
