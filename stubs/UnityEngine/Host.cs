// Stand-in for the Unity engine's player loop: the scene's objects, messages sent by name, frames of
// 1/60 s with fixed steps of 0.02 s, coroutines, Instantiate's copy, Destroy, scene loading and the log.
// This is the engine's side that a host program (example/) drives; Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each Frame advances time by exactly this, whatever real time passes, unlike Unity, whose
        /// deltaTime measures the real frame. So Run(1) is 60 frames and 50 fixed steps.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>
        /// Every line the game and the stand-ins wrote, in order.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>
        /// Exceptions thrown by messages; Unity logs them and goes on, and so does this loop.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int pendingScene = -1;
        internal static readonly HashSet<UI.Graphic> dirtyGraphics = new HashSet<UI.Graphic>();

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static bool building;
        private static float fixedTimeLeft;
        private static int stepCount, tickCount;

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Log.Add(line);
        }

        /// <summary>
        /// Destroys every object, time, touches and the log, so that a new game can start in this
        /// process. The saved PlayerPrefs stay, as they do on a phone.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                DestroyNow(go);
            }

            coroutines.Clear();
            destroyQueue.Clear();
            dirtyGraphics.Clear();
            scenes.Clear();
            Log.Clear();
            Errors.Clear();
            Input.touches.Clear();
            pendingScene = -1;
            QuitRequested = false;
            Time.Reset();
            fixedTimeLeft = 0;
            Application.targetFrameRate = -1;
            AudioListener.volume = 1f;
            EventSystems.EventSystem.current = null;
        }

        /// <summary>
        /// Marks a hierarchy as an asset (a prefab): outside the scene, never woken, found or
        /// updated; Instantiate makes scene copies of it.
        /// </summary>
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? ((Component)(object)root).gameObject;
            foreach (GameObject part in Hierarchy(go))
            {
                part.isAsset = true;
                objects.Remove(part);
            }

            return root;
        }

        /// <summary>
        /// Builds a scene: Awake and OnEnable wait until all of it is built, as when Unity loads one.
        /// </summary>
        public static void Build(Action build)
        {
            bool wasBuilding = building;
            int first = objects.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = wasBuilding;
            }

            if (!building)
            {
                foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
                {
                    Activate(go, false);
                }
            }
        }

        /// <summary>
        /// Runs frames for the given seconds of real time, stopping early on Application.Quit.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            CallStarts();
            fixedTimeLeft += Time.deltaTime;
            while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                stepCount++;
                ResumeCoroutines(c => c.wait is WaitForFixedUpdate && c.step < stepCount);
            }

            CallStarts();
            // Only Start, FixedUpdate and Update are sent here. LateUpdate never is, unlike Unity,
            // which calls it after every Update.
            Broadcast("Update");
            ResumeCoroutines(c => c.frame < Time.frameCount && UpdateWaitOver(c));
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                animator.Advance(Time.deltaTime);
            }

            foreach (ParticleSystem particles in Object.FindObjectsOfType<ParticleSystem>())
            {
                particles.Advance(Time.deltaTime);
            }

            foreach (UI.Graphic graphic in dirtyGraphics.ToList())
            {
                if (graphic && graphic.gameObject.activeInHierarchy)
                {
                    dirtyGraphics.Remove(graphic);
                    graphic.Rebuild();
                }
            }

            tickCount++;
            ResumeCoroutines(c => c.wait is WaitForEndOfFrame && c.tick < tickCount);
            foreach (KeyValuePair<Object, float> entry in destroyQueue.Where(e => e.Value <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }

            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList())
                {
                    DestroyNow(go);
                }

                Build(scenes[index]);
            }
        }

        private static bool UpdateWaitOver(Coroutine coroutine)
        {
            if (coroutine.wait is WaitForSeconds)
            {
                return Time.time >= coroutine.resumeAt - 1e-5f;
            }

            if (coroutine.wait is Coroutine)
            {
                return ((Coroutine)coroutine.wait).done;
            }

            return !(coroutine.wait is WaitForFixedUpdate || coroutine.wait is WaitForEndOfFrame);
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return objects.Where(go => go.activeInHierarchy).ToList();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        private static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(c => Hierarchy(c.gameObject)));
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return ActiveObjects().SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        private static void CallStarts()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started && b))
            {
                Send(behaviour, message);
            }
        }

        /// <summary>
        /// Sends a message to every MonoBehaviour on an active object, private methods included.
        /// </summary>
        public static void SendMessage(GameObject go, string message, params object[] args)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }

            // Unlike Unity's GameObject.SendMessage with its default RequireReceiver option, a
            // message that no behaviour on the object takes gives no error here.
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                Send(behaviour, message, args);
            }
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            if (method == null || target.destroyed)
            {
                return;
            }

            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Print("Exception in " + target.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }

                methods[key] = method;
            }

            return method;
        }

        /// <summary>
        /// The object has just become active: Awake for behaviours not yet woken, and OnEnable, down
        /// its active children. While a scene is being built this waits for the build's end.
        /// </summary>
        internal static void Activate(GameObject go, bool reenable)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }

            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                Wake(behaviour, reenable);
            }

            foreach (Transform child in go.transform.children.ToList())
            {
                Activate(child.gameObject, reenable);
            }
        }

        internal static void Wake(MonoBehaviour behaviour, bool reenable)
        {
            if (building || (behaviour.awoken && !reenable))
            {
                return;
            }

            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }

            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Send(behaviour, "OnEnable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == owner).ToList())
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        private static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Print("Exception in coroutine of " + coroutine.owner.GetType().Name + ": " + e);
                more = false;
            }

            if (!more || coroutine.done)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }

            coroutine.wait = coroutine.routine.Current;
            coroutine.frame = Time.frameCount;
            coroutine.step = stepCount;
            coroutine.tick = tickCount;
            WaitForSeconds seconds = coroutine.wait as WaitForSeconds;
            coroutine.resumeAt = seconds != null ? Time.time + seconds.seconds : 0f;
        }

        /// <summary>
        /// Coroutines stop when their object is destroyed or made inactive, as in Unity.
        /// </summary>
        private static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                    coroutines.Remove(coroutine);
                }
                else if (!coroutine.done && ready(coroutine))
                {
                    Step(coroutine);
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>
        /// Marks objects destroyed and drops them without sending OnDisable or OnDestroy, which
        /// Unity calls on each destroyed behaviour.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }

            GameObject go = obj as GameObject;
            if (go == null)
            {
                obj.destroyed = true;
                if (obj is Component)
                {
                    ((Component)obj).gameObject.components.Remove((Component)obj);
                }

                return;
            }

            foreach (GameObject part in Hierarchy(go).ToList())
            {
                part.destroyed = true;
                part.components.ForEach(c => c.destroyed = true);
                objects.Remove(part);
            }

            go.transform.SetParent(null);
        }

        internal static T Instantiate<T>(T original, Vector3? position, Transform parent) where T : Object
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)(Object)original;
            Dictionary<object, object> copies = new Dictionary<object, object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, copies);
                foreach (KeyValuePair<object, object> pair in copies.ToList())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, copies);
                    }
                }
            }
            finally
            {
                building = wasBuilding;
            }

            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
            }

            Activate(copy, false);
            return (T)copies[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(made);
                copies[component] = made;
            }

            foreach (Transform child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        /// <summary>
        /// Fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
        /// </summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }

            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Namespace == "UnityEngine") || IsSerializableClass(type);
        }

        private static bool IsSerializableClass(Type type)
        {
            return !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> copies)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), copies));
            }
        }

        /// <summary>
        /// References into the copied hierarchy point at the copies; arrays, lists and serializable
        /// classes are copied by value; other objects (assets, prefabs) are shared.
        /// </summary>
        private static object CopyValue(object value, Dictionary<object, object> copies)
        {
            object copy;
            if (value == null || value is string || (value.GetType().IsValueType && !IsSerializableClass(value.GetType())))
            {
                return value;
            }

            if (value is Object)
            {
                return copies.TryGetValue(value, out copy) ? copy : value;
            }

            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(CopyValue(array.GetValue(i), copies), i);
                }

                return array;
            }

            IList list = value as IList;
            if (list != null)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, copies));
                }

                return result;
            }

            copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, copies);
            return copy;
        }

        /// <summary>
        /// As Unity's loader does: serialized arrays, lists and serializable classes start empty,
        /// not null.
        /// </summary>
        internal static void SetSerializedDefaults(object target)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null || (!type.IsArray && type.IsValueType))
                {
                    continue;
                }

                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType || IsSerializableClass(type))
                {
                    object value = Activator.CreateInstance(type, true);
                    SetSerializedDefaults(value);
                    field.SetValue(target, value);
                }
            }
        }
    }
}
