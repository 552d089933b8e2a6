/*
 * Stands in for the Unity engine's player loop: the scene list, the frame loop and the helper
 * that sets serialized fields, as the engine's scene loading does. The scene side (the example and
 * the tests) builds scenes in code and steps frames through this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameTime = 0.02f;
        // Build index to the code that builds that scene.
        public static List<Action> scenes = new List<Action>();
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int frame;
        internal static double time;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();
        }

        // Empties the world and the scene list, and puts time, input, cursor and audio back as at
        // launch.
        public static void Reset()
        {
            LoadScene(-1);
            scenes.Clear();
            coroutines.Clear();
            loads.Clear();
            touching.Clear();
            Time.timeScale = 1;
            AudioListener.pause = false;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Input.Reset();
            quit = false;
        }

        // Destroys every object and builds the scene at index (none for -1).
        public static void LoadScene(int index)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            if (index >= 0)
            {
                scenes[index]();
            }
        }

        // Runs frames for the given seconds of unscaled time, or until Application.Quit, calling
        // afterFrame after each one.
        public static void Run(float seconds, Action afterFrame = null)
        {
            for (int i = 0; i < MathF.Round(seconds / frameTime) && !quit; i++)
            {
                Frame();
                afterFrame?.Invoke();
            }
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            Input.NewFrame();
            List<Component> live = Live<Component>().ToList();
            foreach (Component c in live.Where(c => !c.awoken))
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            foreach (Component c in live.Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            foreach (Component c in live.Where(c => c.gameObject.activeInHierarchy))
            {
                Send(c, "Update");
            }
            coroutines.RemoveAll(c => c.done || c.owner.gameObject.destroyed);
            foreach (Coroutine c in coroutines.ToList().Where(c => c.Ready && c.owner.gameObject.activeInHierarchy))
            {
                c.Resume();
            }
            SendTriggers();
            objects.RemoveAll(o => o.destroyed);
            foreach (AsyncOperation load in loads.ToList())
            {
                load.progress = Math.Min(0.9f, load.progress + 0.3f);
                if (load.allowSceneActivation && load.progress >= 0.9f)
                {
                    loads.Remove(load);
                    LoadScene(load.sceneIndex);
                    load.progress = 1;
                    load.isDone = true;
                }
            }
        }

        // OnTriggerEnter to both objects when two colliders start to overlap, one a trigger and
        // one of their objects holding a Rigidbody.
        static void SendTriggers()
        {
            List<BoxCollider> boxes = Live<BoxCollider>().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                        && a.gameObject != b.gameObject && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter", b));
                        b.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter", a));
                    }
                }
            }
            touching = now;
        }

        static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // A new object at the given world position, under parent if one is given.
        public static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
        {
            GameObject o = new GameObject(name);
            o.transform.position = new Vector3(x, y, z);
            o.transform.SetParent(parent);
            return o;
        }

        // Sets a serialized field, private ones too, by name, as the engine's scene loading does.
        public static T Set<T>(this T target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
