/*
 * Stand-in for the Unity engine's player loop and scene loading. The host (example/) registers a
 * builder for each scene and plays frames with Engine.PlayFrame; a frame calls Awake, Start, the
 * pointer events and Update in the order the behaviours were made, then resumes coroutines, destroys
 * what was destroyed and loads a requested scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<GameObject> kept = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
        }

        // Plays one frame of the given length in real seconds; the scripts see it scaled by Time.timeScale.
        public static void PlayFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    // Awake runs here at the start of the next frame, even for an object made by
                    // Instantiate or a scene builder. Unity calls it at once when an active object
                    // is made or first activated.
                    Send(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.awoken && !behaviour.started && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }

            EventSystem.current?.Process();

            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "Update");
                }
            }

            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routines.Contains(routine) && Time.time >= routine.resumeAt)
                {
                    routines.Remove(routine);
                    Resume(routine);
                }
            }

            Input.EndFrame();
            destroyQueue.ForEach(DestroyNow);
            destroyQueue.Clear();
            SceneManager.LoadPending();
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, an exception is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }

        // Runs a coroutine to its next yield; a WaitForSeconds holds it for that much scaled time.
        internal static void Resume(Routine routine)
        {
            if (routine.steps.MoveNext())
            {
                routine.resumeAt = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
                routines.Add(routine);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the removed components, unlike Unity, which
        /// sends both when an object is destroyed.
        /// </summary>
        internal static void DestroyNow(GameObject obj)
        {
            if (!obj)
            {
                return;
            }
            obj.transform.children.ToList().ForEach(child => DestroyNow(child.gameObject));
            obj.transform.SetParent(null);
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
                components.Remove(component);
            }
            obj.destroyed = true;
            kept.Remove(obj);
        }

        internal static Component Attach(GameObject owner, Component component)
        {
            component.owner = owner;
            owner.components.Add(component);
            components.Add(component);
            // Serialized data: a field of a [Serializable] class is never null.
            foreach (FieldInfo field in Fields(component.GetType(), typeof(Component)))
            {
                if (field.GetValue(component) == null && IsData(field.FieldType))
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType, true));
                }
            }
            return component;
        }

        // Copies the object and its children at the root, each component's fields deeply; references
        // into the copied hierarchy point at the copy.
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            copy.name += "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                CopyFields(pair.Key, pair.Value, typeof(Component), map);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            map[original] = copy;
            foreach (Component component in original.components)
            {
                map[component] = component is Transform ? copy.transform : Attach(copy, (Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> map)
        {
            // Private fields are copied too unless marked NonSerialized. Unity's Instantiate
            // copies only public fields and those marked SerializeField, so other private fields
            // keep the values their constructor gives.
            foreach (FieldInfo field in Fields(from.GetType(), stop))
            {
                field.SetValue(to, Copy(field.GetValue(from), map));
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            if (value == null || !IsData(value.GetType()))
            {
                return value;
            }
            object data = RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, data, typeof(object), map);
            return data;
        }

        static bool IsData(Type type)
        {
            return type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static IEnumerable<FieldInfo> Fields(Type type, Type stop)
        {
            for (; type != stop; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        yield return field;
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        // For the host: what builds the scene of that name, as its scene file would.
        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        // The scene loads at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            // A name with no registered builder throws KeyNotFoundException here, at the end of
            // the frame; Unity instead logs an error that the scene could not be loaded.
            Action build = builders[pending];
            pending = null;
            foreach (Transform root in Engine.components.OfType<Transform>().Where(t => t.parent == null && !Engine.kept.Contains(t.gameObject)).ToList())
            {
                Engine.DestroyNow(root.gameObject);
            }
            build();
        }
    }
}
