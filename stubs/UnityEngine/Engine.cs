// The stand-in's own driver, in the engine's place: it keeps the scene's objects, sends the scripts'
// messages in the engine's order, runs frames of 1/60 s, clones hierarchies for Instantiate and
// destroys objects at the end of the frame. An exception from any callback is caught, printed to
// standard error as the engine's console would, and counted; the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every scene object and script in creation order and drives them frame by frame. Step
    /// sends Start, FixedUpdate and Update, then advances coroutines, Invoke calls and tweens,
    /// sends LateUpdate, and finally carries out the destroys that are due. Awake and OnEnable wait
    /// for Load. After it, activated objects, added components and clones are woken at once, except
    /// while a clone is still being built. Instantiate copies the hierarchy first and its fields
    /// second, remapping references to copied objects and leaving references to outside objects
    /// shared.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();
        static int constructing;

        /// <summary>True once the scene is loaded: from then on new objects are woken at once.</summary>
        public static bool Loaded { get; private set; }
        public static int ExceptionCount { get; private set; }
        public static int ErrorCount { get; internal set; }

        /// <summary>Destroys the whole scene and starts again from an empty, unloaded one at time 0.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            gameObjects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Loaded = false;
            ExceptionCount = 0;
            ErrorCount = 0;
            Time.frames = 0;
            Time.now = 0;
            Input.Reset();
            DG.Tweening.TweenRunner.Reset();
        }

        /// <summary>Loads the built scene: Awake and OnEnable on every active object in creation order.</summary>
        public static void Load()
        {
            Loaded = true;
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.destroyed && go.activeInHierarchy) Wake(go);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            Time.frames++;
            // Each frame lasts exactly FrameTime, so game time is a plain multiple of the frame
            // count, unlike Unity, where frame length varies.
            Time.now = Time.frames * (double)Time.FrameTime;
            Input.BeginFrame();

            // Scripts added during this frame are past this count, so they get no FixedUpdate,
            // Update or LateUpdate until the next Step.
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.destroyed || !mb.awoken || mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                SendMessage(mb, "Start");
            }
            // FixedUpdate goes out exactly once per frame, just before Update. In Unity it runs on
            // its own fixed timestep, so it can run zero or several times in one frame.
            ForEachRunning(count, "FixedUpdate");
            ForEachRunning(count, "Update");

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.destroyed) continue;
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (c.Ready) c.Advance();
                mb.coroutines.RemoveAll(c => c.done);
                for (int k = 0; k < mb.invokes.Count; k++)
                {
                    if (mb.invokes[k].Value > Time.now + 1e-6) continue;
                    string method = mb.invokes[k].Key;
                    mb.invokes.RemoveAt(k--);
                    SendMessage(mb, method);
                }
            }

            DG.Tweening.TweenRunner.Update(Time.FrameTime);
            ForEachRunning(count, "LateUpdate");

            foreach (var pending in pendingDestroy.ToArray())
            {
                if (pending.Value > Time.now + 1e-6) continue;
                pendingDestroy.Remove(pending);
                DestroyNow(pending.Key);
            }
            behaviours.RemoveAll(mb => mb.destroyed);
            gameObjects.RemoveAll(go => go.destroyed);
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        static void ForEachRunning(int count, string message)
        {
            for (int i = 0; i < count && i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) SendMessage(mb, message);
            }
        }

        /// <summary>Runs an action as the engine runs a callback: an exception is printed and counted.</summary>
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                ExceptionCount++;
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e.StackTrace);
            }
        }

        /// <summary>What the physics engine reports at a trigger contact: OnTriggerEnter on the scripts of target's object.</summary>
        public static void SendTriggerEnter(Collider target, Collider other)
        {
            foreach (Component c in target.gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo method = FindMethod(c.GetType(), "OnTriggerEnter");
                if (method != null && method.GetParameters().Length == 1)
                    Call(() => InvokeMethod(method, c, new object[] { other }));
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    if (found == null || m.GetParameters().Length == 0) found = m;
                }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static object InvokeMethod(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static void SendMessage(MonoBehaviour mb, string message)
        {
            MethodInfo method = FindMethod(mb.GetType(), message);
            if (method == null || method.GetParameters().Length != 0) return;
            Call(() =>
            {
                object result = InvokeMethod(method, mb, null);
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            });
        }

        // ---------------------------------------------------------------- activation

        static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!go.activeInHierarchy) return;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    SendMessage(mb, "Awake");
                }
                if (mb.enabled && !mb.enableSent && go.activeInHierarchy && !mb.destroyed)
                {
                    mb.enableSent = true;
                    SendMessage(mb, "OnEnable");
                }
            }
        }

        static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                mb.StopAllCoroutines();
                if (!mb.enableSent) continue;
                mb.enableSent = false;
                SendMessage(mb, "OnDisable");
            }
        }

        static void Propagate(GameObject go, bool active)
        {
            if (active) Wake(go); else Sleep(go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.m_ActiveSelf) Propagate(child.gameObject, active);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (!Loaded || constructing > 0 || go.destroyed) return;
            bool active = go.activeInHierarchy;
            if (active != wasActive) Propagate(go, active);
        }

        internal static void ComponentAdded(Component component)
        {
            if (!(component is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (Loaded && constructing == 0 && mb.gameObject.activeInHierarchy) Wake(mb.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!Loaded || !mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.enableSent)
            {
                mb.enableSent = true;
                SendMessage(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.enableSent)
            {
                mb.enableSent = false;
                SendMessage(mb, "OnDisable");
            }
        }

        // ---------------------------------------------------------------- destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Propagate(go, false);
                DestroyTree(go);
                if (go.transform.parentInternal != null) go.transform.parentInternal.children.Remove(go.transform);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb) Retire(mb);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            mb.StopAllCoroutines();
            if (mb.enableSent)
            {
                mb.enableSent = false;
                SendMessage(mb, "OnDisable");
            }
            if (mb.awoken) SendMessage(mb, "OnDestroy");
            mb.destroyed = true;
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("Instantiate: the original is null, nothing to copy.");

            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var map1 = new Dictionary<object, object>();
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map1);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            constructing++;
            try
            {
                root = CloneNode(source, map, pairs);
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = hasPose ? position : source.transform.position;
                root.transform.localRotation = hasPose ? rotation : source.transform.rotation;
            }
            finally
            {
                constructing--;
            }
            if (Loaded && root.activeInHierarchy) Propagate(root, true);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneNode(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Type[] transformType = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            var clone = new GameObject(source.name, transformType);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, clone.transform));
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(copy);
                ComponentAdded(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject childClone = CloneNode(child.gameObject, map, pairs);
                childClone.transform.parentInternal = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static FieldInfo[] FieldsToCopy(Type type)
        {
            if (copiedFields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool gameType = t.Assembly != typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Public readonly fields pass these checks and are copied, though Unity does
                    // not serialize readonly fields.
                    if (gameType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            copiedFields[type] = fields;
            return fields;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsToCopy(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || depth > 16) return value;
            Type type = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
            if (value is Delegate) return null;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            // Dictionaries are copied entry by entry, with the keys shared, while Unity does not
            // serialize dictionaries, so there a clone keeps whatever its constructor made.
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = CopyValue(entry.Value, map, depth + 1);
                return copy;
            }
            // Any struct has its non-primitive fields copied here, marked Serializable or not,
            // unlike Unity, which serializes only Serializable custom structs.
            if (type.IsValueType)
            {
                foreach (FieldInfo f in FieldsToCopy(type))
                    if (!f.FieldType.IsPrimitive) f.SetValue(value, CopyValue(f.GetValue(value), map, depth + 1));
                return value;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in FieldsToCopy(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
