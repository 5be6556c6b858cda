// Stand-in for the Unity engine (UnityEngine): objects and components. Plain, for running the game without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // A GameObject is copied with its children and components, at the scene root with the
        // original's local values; fields pointing into the copied hierarchy point at the copies.
        public static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only a GameObject can be passed here, because any other Object fails this cast.
            // Unity also accepts a component: it clones that component's whole GameObject and
            // returns the copied component.
            GameObject source = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (Object made in map.Values)
            {
                if (made is Component c && !(c is Transform)) RemapFields(c, map);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = (GameObject)source.MemberwiseClone();
            go.components = new List<Component>();
            map[source] = go;
            foreach (Component c in source.components)
            {
                // MemberwiseClone carries over every field, serialized or not. Unity's Instantiate
                // copies only serialized fields and leaves the rest at their initial values.
                var copy = (Component)c.MemberwiseClone();
                copy.owner = go;
                // The copy's lifecycle flags start cleared, and Instantiate itself sends no Awake
                // or OnEnable. Unity sends both to the clone's active scripts before Instantiate
                // returns.
                if (copy is MonoBehaviour mb) mb.ResetLifecycle();
                if (copy is Transform t)
                {
                    t.children = new List<Transform>();
                    t.parentTransform = parent;
                    if (parent != null) parent.children.Add(t);
                    go.transformComponent = t;
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            EngineLoop.Objects.Add(go);
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Fields declared by the game's (or another stand-in's) component classes are remapped; arrays
        // and lists are copied so the copy does not share them with the original.
        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    }
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        if (array.Rank == 1)
                        {
                            for (int i = 0; i < copy.Length; i++)
                            {
                                if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                            }
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType(), value);
                        for (int i = 0; i < copy.Count; i++)
                        {
                            if (copy[i] is Object e && map.TryGetValue(e, out Object m)) copy[i] = m;
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        // The object is gone at once: OnDisable/OnDestroy are sent, a GameObject leaves its parent and
        // the scene with its children.
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            // Destruction completes within this call. Unity defers it until after the current
            // Update loop, so there an object destroyed this frame does not yet compare equal to
            // null.
            if (obj is GameObject go)
            {
                go.transform.DetachFromParent();
                DestroyTree(go);
            }
            else
            {
                // A component destroyed on its own is only flagged. It stays in its GameObject's
                // component list and gets no OnDisable or OnDestroy, unlike Unity, which sends
                // both and removes it.
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) c.Teardown();
            go.destroyed = true;
            EngineLoop.Objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform transformComponent;
        bool active = true;

        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            transformComponent.owner = this;
            components.Add(transformComponent);
            EngineLoop.Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transformComponent.parent == null || transformComponent.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined simply compares false here, unlike Unity, which reports an
        /// error for it.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Added behaviours get Awake at the next frame (so a scene built in code can fill their fields first).
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || IsGraphic(type))
            {
                if (!(transformComponent is RectTransform)) ReplaceTransformByRect();
                if (type == typeof(RectTransform)) return transformComponent;
            }
            // Apart from the RectTransform swap above, RequireComponent attributes on the added
            // type are not honoured, whereas Unity adds the required components too.
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        static bool IsGraphic(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.FullName == "UnityEngine.UI.Graphic") return true;
            }
            return false;
        }

        void ReplaceTransformByRect()
        {
            Transform old = transformComponent;
            var rect = new RectTransform { owner = this };
            rect.CopyFrom(old);
            components[components.IndexOf(old)] = rect;
            transformComponent = rect;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) EngineLoop.Send(mb, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;

        public override string name
        {
            get => owner != null ? owner.name : base.name;
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();

        // Built-in components that advance by themselves each frame override this; the loop calls it
        // once per frame for every component of an active object, after Update and coroutines.
        protected internal virtual void OnEngineFrame() { }

        internal void Teardown()
        {
            if (this is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.live)
                {
                    mb.live = false;
                    EngineLoop.Send(mb, "OnDisable");
                }
                if (mb.awoken) EngineLoop.Send(mb, "OnDestroy");
            }
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) mb.RefreshLive();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake was sent; started: Start was sent; live: OnEnable was sent and OnDisable not since.
        internal bool awoken, started, live;

        internal void ResetLifecycle()
        {
            awoken = started = live = false;
        }

        // Sends OnEnable/OnDisable when "awoken, enabled and active in hierarchy" changes.
        internal void RefreshLive()
        {
            bool shouldLive = awoken && !destroyed && enabled && owner.activeInHierarchy;
            if (shouldLive == live) return;
            live = shouldLive;
            EngineLoop.Send(this, shouldLive ? "OnEnable" : "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner == null || !owner.activeInHierarchy || destroyed)
            {
                // Unity reports this through its error log. Here the message is only written to
                // the console.
                Console.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.Coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        // Stops the coroutine started with this same IEnumerator object.
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in EngineLoop.Coroutines)
            {
                if (co.owner == this && co.root == routine) co.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in EngineLoop.Coroutines)
            {
                if (co.owner == this) co.done = true;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    // Waits in scaled time.
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal bool done;
        int resumeFrame;
        double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
        }

        internal bool Ready =>
            !done && Time.frameCount >= resumeFrame && Time.timeExact >= resumeTime - 1e-6;

        // Runs the routine to its next yield: null (next frame) or WaitForSeconds.
        internal void Advance()
        {
            try
            {
                if (!root.MoveNext())
                {
                    done = true;
                    return;
                }
                object current = root.Current;
                resumeFrame = Time.frameCount + 1;
                // Only WaitForSeconds sets a delay. Any other yielded value, such as a nested
                // IEnumerator or another Coroutine, resumes next frame, whereas Unity waits for a
                // yielded routine to finish.
                resumeTime = current is WaitForSeconds wait ? Time.timeExact + wait.seconds : 0;
            }
            catch (Exception e)
            {
                done = true;
                EngineLoop.Report(e);
            }
        }
    }
}
