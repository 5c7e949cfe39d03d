// Stand-in for the part that Unity itself does when it plays a scene: the frame loop (Start, FixedUpdate,
// a plain physics step, Update, coroutines, end-of-frame destroys), Awake on adding or first activation,
// the scene's serialized fields and the emptying of a scene. Prefabs are kept out of play as inactive
// objects that nothing runs or touches: Instantiate hands back an active copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        const float gravity = 9.81f;
        const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Runs frames of Time.deltaTime seconds each.
        /// </summary>
        public static void Frame(int count = 1)
        {
            for (int frame = 0; frame < count; frame++)
            {
                foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                {
                    if (Running(behaviour) && !behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                }
                // FixedUpdate runs exactly once per frame here, with the same Time.deltaTime as
                // Update; Unity instead runs it on a fixed timestep, zero or more times per frame.
                Call("FixedUpdate");
                Physics();
                Call("Update");
                foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in routines.ToArray())
                {
                    MonoBehaviour owner = routine.Key;
                    if ((owner != null && (owner.destroyed || !owner.gameObject.activeInHierarchy)) || !routine.Value.MoveNext())
                    {
                        routines.Remove(routine);
                    }
                }
                foreach (GameObject obj in destroyQueue.ToArray())
                {
                    DestroyNow(obj);
                }
                destroyQueue.Clear();
            }
        }

        /// <summary>
        /// Sets a serialized field by name, as a scene does; "a.b" reaches into a nested one.
        /// </summary>
        public static void Set(object target, string path, object value)
        {
            string[] names = path.Split('.');
            for (int i = 0; i < names.Length - 1; i++)
            {
                target = Field(target, names[i]).GetValue(target);
            }
            Field(target, names[names.Length - 1]).SetValue(target, value);
        }

        /// <summary>
        /// Destroys everything (OnDestroy runs) and forgets what the stand-ins kept, so that a test
        /// starts from an empty scene.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                DestroyNow(obj);
            }
            routines.Clear();
            destroyQueue.Clear();
            touching.Clear();
            PlayerPrefs.DeleteAll();
            SceneManager.loadedBuildIndex = 0;
            UnityPurchasing.productsWithReceipt.Clear();
            Advertisement.isInitialized = false;
            UM_AdManager.IsInited = false;
            SA.Pattern.Singleton<UM_GameServiceManager>.instance = null;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
            }
        }

        /// <summary>
        /// Calls a method of that name, public or not, when the component has one.
        /// </summary>
        internal static void Send(Component target, string method, object argument = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type declaring = type; declaring != null && info == null; declaring = declaring.BaseType)
                {
                    info = declaring.GetMethod(method, members);
                }
                methods[(type, method)] = info;
            }
            if (info != null)
            {
                object[] arguments = info.GetParameters().Length == 0 ? null : new[] { argument };
                info.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }

        internal static void Awaken(GameObject obj)
        {
            foreach (Component component in obj.components.ToArray())
            {
                Awaken(component);
            }
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                GameObject child = obj.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Awaken(child);
                }
            }
        }

        internal static void Awaken(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.awoken && !behaviour.destroyed)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        internal static void DestroyNow(GameObject obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            while (obj.transform.childCount > 0)
            {
                DestroyNow(obj.transform.GetChild(0).gameObject);
            }
            foreach (Component component in obj.components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
            obj.destroyed = obj.transform.destroyed = true;
            obj.transform.SetParent(null);
            objects.Remove(obj);
        }

        /// <summary>
        /// A scene's activation destroys the objects of the one before, but those kept on load.
        /// </summary>
        internal static void Unload()
        {
            destroyQueue.AddRange(objects.Where(obj => obj.transform.parent == null && !obj.keepOnLoad));
        }

        /// <summary>
        /// Fills the serialized fields that are still null as Unity's serializer does: serializable
        /// classes get an instance, arrays an empty array.
        /// </summary>
        internal static void Serialize(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Type type = field.FieldType;
                if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(target) != null)
                {
                    continue;
                }
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type))
                {
                    object value = Activator.CreateInstance(type);
                    Serialize(value);
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// References inside the copied hierarchy are pointed at the copies, as Unity does.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
            {
                foreach (FieldInfo field in Fields(behaviour.GetType()))
                {
                    if (field.GetValue(behaviour) is Object value && copies.TryGetValue(value, out Object mapped))
                    {
                        field.SetValue(behaviour, mapped);
                    }
                }
            }
            // The copy's root is always made active here; Unity's Instantiate keeps the original's
            // active state, so an inactive prefab gives an inactive copy there.
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = parent != null && original.active };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Copy(original.transform.GetChild(i).gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>
        /// Each Rigidbody moves by its velocity, with gravity, down to a flat ground at y = 0; then
        /// OnTriggerEnter goes to both objects of each pair of colliders of different roots that
        /// begin to overlap.
        /// </summary>
        static void Physics()
        {
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                if (body.useGravity)
                {
                    body.velocity.y -= gravity * Time.deltaTime;
                }
                Vector3 position = body.transform.position + body.velocity * Time.deltaTime;
                // The flat ground at y = 0 exists only in this stub; in Unity a body keeps falling
                // until it meets a collider.
                if (position.y < 0)
                {
                    position.y = 0;
                    body.velocity.y = 0;
                }
                body.transform.position = position;
            }
            List<Collider> colliders = Active<Collider>();
            HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Here any two overlapping colliders get OnTriggerEnter, and two with the same
                    // root never do; in Unity, trigger messages need one of the pair marked as a
                    // trigger and a Rigidbody involved.
                    if (a.transform.root == b.transform.root || !Overlap(a.transform, b.transform))
                    {
                        continue;
                    }
                    overlapping.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                }
            }
            touching = overlapping;
        }

        static bool Overlap(Transform a, Transform b)
        {
            Vector3 distance = a.position - b.position;
            // Each box is the transform's localScale centred on its position, not the collider's
            // own size in world scale as in Unity; two unit boxes touch once their centres are
            // under 1 apart on every axis.
            Vector3 reach = (a.localScale + b.localScale) * 0.5f;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        static void Call(string method)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (Running(behaviour) && behaviour.started)
                {
                    Send(behaviour, method);
                }
            }
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static List<T> Active<T>()
        {
            return objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components).OfType<T>().ToList();
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(members))
                {
                    yield return field;
                }
            }
        }

        static FieldInfo Field(object target, string name)
        {
            return Fields(target.GetType()).First(field => field.Name == name);
        }
    }
}
