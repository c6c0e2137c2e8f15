/*
 * Stand-in for the Unity engine's player loop, which Unity keeps to itself: the host (the start)
 * drives it. Frames at a fixed step, Awake when an object wakes, Start before a component's first
 * Update, coroutines, Invoke, destruction at the end of the frame, scene loads through the host's
 * sceneSetup hook, Instantiate, and trigger messages when the host says that two colliders met.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of one frame at timeScale 1.</summary>
        public static float step = 0.05f;
        /// <summary>Sets up scene i in code: Unity's scene file.</summary>
        public static Action<int> sceneSetup;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static List<Action> later = new List<Action>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        /// <summary>How many frames a background load takes.</summary>
        public static int asyncLoadFrames = 20;
        internal static int loadFrames;
        internal static int nextScene = -1;
        internal static AsyncOperation loading;
        static int quiet;
        static int frame;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
        }

        /// <summary>The active objects of the running scene, those kept across loads included.</summary>
        public static List<GameObject> Live()
        {
            return objects.Where(g => g.activeInHierarchy).ToList();
        }

        /// <summary>Runs an action at the start of the next frame (an SDK's answer).</summary>
        public static void Later(Action action)
        {
            later.Add(action);
        }

        /// <summary>Keeps an object outside every scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject part in Tree(go))
            {
                objects.Remove(part);
                prefabs.Add(part);
            }
            return go;
        }

        /// <summary>Loads the first scene.</summary>
        public static void Begin(int scene)
        {
            Application.LoadLevel(scene);
            EndOfFrame();
        }

        public static void Frame()
        {
            frame++;
            // Every frame lasts exactly step seconds times timeScale, unlike Unity, where
            // deltaTime follows the real time the frame took.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;

            List<Action> answers = later;
            later = new List<Action>();
            foreach (Action answer in answers)
                Guard(answer);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && Alive(mb))
                {
                    mb.started = true;
                    IEnumerator routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null)
                        Run(mb, routine);
                }
            }
            Send("Update");

            foreach (Invocation invocation in invokes.ToList())
            {
                if (invocation.owner.destroyed || invocation.owner.dying)
                    invokes.Remove(invocation);
                else if (Time.time >= invocation.at - 0.0001f)
                {
                    if (invocation.repeat < 0f)
                        invokes.Remove(invocation);
                    else
                        invocation.at += invocation.repeat;
                    Call(invocation.owner, invocation.method);
                }
            }

            foreach (Coroutine routine in routines.ToList())
                Step(routine);

            Send("LateUpdate");

            GUI.drawing = new List<string>();
            // OnGUI is called once a frame here, unlike Unity, which calls it for each GUI event,
            // at least once for layout and once for repaint.
            Send("OnGUI");
            GUI.drawn = GUI.drawing;
            if (GUI.tap != null)
            {
                Console.WriteLine("no debug menu button '" + GUI.tap + "' is drawn");
                GUI.tap = null;
            }

            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 0.0001f && !quit; t += step)
                Frame();
        }

        /// <summary>
        /// The mover's collider met (or left) the trigger: OnTriggerEnter/Exit goes to the scripts
        /// on the trigger's object, given the mover's collider, and to those on the mover's
        /// rigidbody object, given the trigger's collider. False when a collider can't touch.
        /// </summary>
        public static bool Trigger(Collider mover, Collider trigger, bool enter)
        {
            // No Rigidbody is needed for the trigger's scripts to get the message here, unlike
            // Unity, which raises trigger events only when one of the two objects has a Rigidbody
            // or CharacterController.
            if (!Touchable(mover) || !Touchable(trigger))
                return false;

            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            foreach (MonoBehaviour mb in trigger.gameObject.GetComponents<MonoBehaviour>())
                Call(mb, message, mover);

            Transform body = mover.transform;
            while (body != null && body.gameObject.GetComponent<Rigidbody>() == null)
                body = body.parent;
            if (body != null)
                foreach (MonoBehaviour mb in body.gameObject.GetComponents<MonoBehaviour>())
                    Call(mb, message, trigger);
            return true;
        }

        static bool Touchable(Collider collider)
        {
            return collider != null && collider.enabled && !collider.gameObject.dying && collider.gameObject.activeInHierarchy;
        }

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && !mb.dying && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.dying;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy && !g.dying)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Alive(mb))
                    Call(mb, message);
        }

        internal static void Wake(GameObject go)
        {
            if (quiet > 0 || prefabs.Contains(go) || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
                Wake(go.transform.GetChild(i).gameObject);
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, frame = -1 };
            coroutine.stack.Push(routine);
            routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine c)
        {
            if (c.owner.destroyed || c.owner.dying || !c.owner.gameObject.activeInHierarchy)
            {
                routines.Remove(c);
                return;
            }
            if (c.frame == frame || Time.time < c.until - 0.0001f || (c.operation != null && !c.operation.isDone))
                return;

            c.operation = null;
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                if (!Guard(() => more = top.MoveNext()))
                    more = false;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        routines.Remove(c);
                        return;
                    }
                    continue;
                }

                c.frame = frame;
                object yielded = top.Current;
                if (yielded is WaitForSeconds)
                    c.until = Time.time + ((WaitForSeconds)yielded).seconds;
                else if (yielded is AsyncOperation)
                    c.operation = (AsyncOperation)yielded;
                else if (yielded is IEnumerator)
                {
                    c.stack.Push((IEnumerator)yielded);
                    continue;
                }
                return;
            }
        }

        internal static void Destroy(GameObject go)
        {
            foreach (GameObject part in Tree(go))
            {
                part.dying = true;
                doomed.Add(part);
            }
        }

        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject> { go };
            for (int i = 0; i < tree.Count; i++)
                for (int c = 0; c < tree[i].transform.childCount; c++)
                    tree.Add(tree[i].transform.GetChild(c).gameObject);
            return tree;
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component component in go.components)
                component.destroyed = true;
            if (go.transform.parent != null && !go.transform.parent.gameObject.dying)
                go.transform.parent = null;
        }

        static void EndOfFrame()
        {
            foreach (GameObject target in doomed.ToList())
                Kill(target);
            doomed.Clear();

            if (nextScene < 0 || loadFrames-- > 0)
                return;
            int scene = nextScene;
            AsyncOperation operation = loading;
            nextScene = -1;

            foreach (GameObject go in objects.ToList())
                if (!Root(go).keep)
                    Kill(go);
            invokes.RemoveAll(i => i.owner.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);

            Application.loadedLevel = scene;
            quiet++;
            Guard(() => sceneSetup(scene));
            quiet--;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
                Wake(go);
            operation.isDone = true;
        }

        static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        internal static Object Clone(Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            quiet++;
            GameObject copy = CloneTree((GameObject)original, null, map);
            quiet--;

            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        Object mapped;
                        if (value is Object && map.TryGetValue((Object)value, out mapped))
                            field.SetValue(component, mapped);
                        else if (value is Object[])
                        {
                            Object[] array = (Object[])((Object[])value).Clone();
                            for (int i = 0; i < array.Length; i++)
                                if (array[i] != null && map.TryGetValue(array[i], out mapped))
                                    array[i] = mapped;
                            field.SetValue(component, array);
                        }
                    }
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            go.tag = source.tag;
            go.active = source.active;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)component.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
                CloneTree(source.transform.GetChild(i).gameObject, go.transform, map);
            return go;
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Calls a script's method by name, as Unity's messages do; a missing one is skipped.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            string key = target.GetType().FullName + "." + method;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = target.GetType(); found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= args.Length);
                methods[key] = found;
            }
            if (found == null)
                return null;
            object result = null;
            Guard(() => result = found.Invoke(target, found.GetParameters().Length == 0 ? null : args));
            return result;
        }

        /// <summary>Runs a piece of script; an exception is printed and the game goes on, as in Unity.</summary>
        static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("Exception: " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                return false;
            }
        }
    }
}
