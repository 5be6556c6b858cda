// Stand-in for the Unity engine (UnityEngine): the player loop, Time, Input and Screen. Plain, for running the game without Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The stand-in's player loop; the host and the tests call Step once per frame. All state is static.
    public static class EngineLoop
    {
        static List<GameObject> objects;
        static List<Coroutine> coroutines;
        static HashSet<(Collider, Collider)> overlaps;
        static Dictionary<(Type, string, int), MethodInfo> messages;
        static List<Exception> exceptions;
        static List<Action> nextFrame;

        // Exceptions thrown by the game's messages, coroutines and the components' frame hooks. As in
        // Unity, each is printed and the frame goes on; tests can look here.
        public static List<Exception> Exceptions => exceptions ??= new List<Exception>();

        internal static void Report(Exception e)
        {
            Console.WriteLine(e);
            Exceptions.Add(e);
        }

        // Every GameObject of the scene, in creation order.
        internal static List<GameObject> Objects => objects ??= new List<GameObject>();
        internal static List<Coroutine> Coroutines => coroutines ??= new List<Coroutine>();

        // For the stand-ins of services that answer later (a store, an ad): runs the action at the start
        // of the next frame.
        internal static void NextFrame(Action action) => (nextFrame ??= new List<Action>()).Add(action);

        // One frame of dt seconds.
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.Latch();
            List<Action> due = nextFrame;
            nextFrame = null;
            foreach (Action action in due ?? new List<Action>())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
            RunAwakes();

            List<MonoBehaviour> behaviours = AwokenBehaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.started && Runs(mb)) Send(mb, "Update");
            }

            RunCoroutines();

            foreach (GameObject go in Objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !go.activeInHierarchy) continue;
                    try
                    {
                        c.OnEngineFrame();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
            }

            CheckTriggers();
        }

        // OnApplicationQuit to every behaviour of the active objects (disabled ones too, as Unity does).
        public static void Quit()
        {
            foreach (MonoBehaviour mb in AwokenBehaviours())
            {
                if (!mb.destroyed) Send(mb, "OnApplicationQuit");
            }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static List<MonoBehaviour> AwokenBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken) list.Add(mb);
                }
            }
            return list;
        }

        // Awake for every behaviour of an active object that has not had it, all of a batch before
        // their OnEnable; repeated while Awake activates or makes more.
        static void RunAwakes()
        {
            for (int round = 0; round < 100; round++)
            {
                var batch = new List<MonoBehaviour>();
                foreach (GameObject go in Objects)
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb && !mb.awoken) batch.Add(mb);
                    }
                }
                if (batch.Count == 0) return;
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.awoken) mb.RefreshLive();
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.Ready) co.Advance();
            }
            Coroutines.RemoveAll(co => co.done);
        }

        // SetActive / reparenting changed active-in-hierarchy below go: OnEnable/OnDisable, and the
        // coroutines of objects that went inactive stop.
        internal static void RefreshTree(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!active) mb.StopAllCoroutines();
                mb.RefreshLive();
            }
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        // A pair of enabled colliders of active objects, one of them with a Rigidbody, that starts to
        // overlap sends OnTriggerEnter to both objects' behaviours; once apart they can trigger again.
        static void CheckTriggers()
        {
            var colliders = new List<Collider>();
            var bodies = new List<bool>();
            foreach (GameObject go in Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled)
                    {
                        colliders.Add(col);
                        bodies.Add(go.GetComponent<Rigidbody>() != null);
                    }
                }
            }
            var previous = overlaps ?? new HashSet<(Collider, Collider)>();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((!bodies[i] && !bodies[j]) || a.gameObject == b.gameObject) continue;
                    float reach = a.WorldRadius + b.WorldRadius;
                    if ((a.transform.position - b.transform.position).sqrMagnitude >= reach * reach) continue;
                    now.Add((a, b));
                    if (!previous.Contains((a, b)) && !previous.Contains((b, a))) entered.Add((a, b));
                }
            }
            overlaps = now;
            foreach ((Collider a, Collider b) in entered)
            {
                SendToObject(a.gameObject, "OnTriggerEnter", b);
                SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
        }

        static void SendToObject(GameObject go, string message, object arg)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, message, arg);
            }
        }

        // Calls a message method (any access, declared on the class or a base class) if the behaviour
        // has one.
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null,
                    method.GetParameters().Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            messages ??= new Dictionary<(Type, string, int), MethodInfo>();
            if (messages.TryGetValue((type, message, argCount), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != message || m.IsGenericMethodDefinition) continue;
                    int count = m.GetParameters().Length;
                    if (count == argCount) { found = m; break; }
                    if (count == 0 && found == null) found = m;
                }
            }
            messages[(type, message, argCount)] = found;
            return found;
        }
    }

    public static class Time
    {
        static double scaledTime, realTotal;
        static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = value; }
        public static float realtimeSinceStartup => (float)realTotal;

        internal static double timeExact => scaledTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            scaledTime += deltaTime;
            realTotal += dt;
            frameCount++;
        }
    }

    // One touch, seen as mouse button 0. The host/tests set it; each Step reads it at the frame's start.
    public static class Input
    {
        static bool touchHeld, heldNow;
        static Vector2 touchPoint;
        static Vector3 position;

        public static bool multiTouchEnabled { get; set; } = true;

        public static void SetTouch(bool held, Vector2 screenPoint)
        {
            touchHeld = held;
            touchPoint = screenPoint;
        }

        internal static void Latch()
        {
            heldNow = touchHeld;
            position = touchPoint;
        }

        public static Vector3 mousePosition => position;
        public static bool GetMouseButton(int button) => button == 0 && heldNow;
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }
}
