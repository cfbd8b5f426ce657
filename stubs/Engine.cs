// Stand-in for the engine: the host's side (frame loop, scenes, serialized fields, devices, triggers and
// pointer events) and scene management.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour target;
            internal readonly string method;
            internal readonly double due;

            internal Invocation(MonoBehaviour target, string method, double due)
            {
                this.target = target;
                this.method = method;
                this.due = due;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(string name, Action fill)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1;
        private static bool filling;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A fresh state: no objects, no scenes, time 0, no keys held.
        public static void Reset()
        {
            foreach (Component component in components)
                component.destroyed = true;
            foreach (GameObject go in objects)
                go.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            activeScene = -1;
            filling = false;
            Time.now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Input.held.Clear();
            Input.down.Clear();
            Input.oneFrame.Clear();
            Input.axes.Clear();
            Input.mousePosition = Vector3.zero;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Screen.width = 1920;
            Screen.height = 1080;
            PlayerPrefs.floats.Clear();
            Application.ClearQuitting();
            Random.generator = new System.Random(0);
        }

        // One frame: Start where due, Update, Invoke, coroutines, LateUpdate, then destruction.
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.awoken && !b.started && IsLive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && IsLive(b))
                    Send(b, "Update");
            foreach (Invocation call in invokes.Where(i => i.due <= Time.now).ToArray())
            {
                invokes.Remove(call);
                if (call.target)
                    Send(call.target, call.method);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.lastFrame != Time.frameCount && c.resumeAt <= Time.now)
                    c.MoveNext();
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour b in behaviours)
                if (b.started && IsLive(b))
                    Send(b, "LateUpdate");
            foreach (Object obj in pendingDestroy.ToArray())
                DestroyNow(obj);
            pendingDestroy.Clear();
            Input.down.Clear();
            Input.held.ExceptWith(Input.oneFrame);
            Input.oneFrame.Clear();
        }

        // Runs the given seconds as frames of the given length.
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            int frames = (int)Math.Round(seconds / frame);
            for (int i = 0; i < frames; i++)
                Step(frame);
        }

        public static void AddScene(string name, Action fill)
        {
            scenes.Add((name, fill));
        }

        // Sets a serialized field, public or private, as loading a scene does.
        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo info = t.GetField(field, AnyInstance);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        public static void HoldKey(KeyCode key)
        {
            if (Input.held.Add(key))
                Input.down.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.held.Remove(key);
        }

        // Down for the next frame only.
        public static void PressKey(KeyCode key)
        {
            HoldKey(key);
            Input.oneFrame.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static void SetMouse(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void TriggerEnter(GameObject trigger, Collider other)
        {
            SendTrigger(trigger, "OnTriggerEnter", other);
        }

        public static void TriggerExit(GameObject trigger, Collider other)
        {
            SendTrigger(trigger, "OnTriggerExit", other);
        }

        public static void PointerEnter(GameObject target) => Pointer<IPointerEnterHandler>(target, (h, e) => h.OnPointerEnter(e));
        public static void PointerExit(GameObject target) => Pointer<IPointerExitHandler>(target, (h, e) => h.OnPointerExit(e));
        public static void PointerDown(GameObject target) => Pointer<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e), false);
        public static void PointerClick(GameObject target) => Pointer<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));

        private static void SendTrigger(GameObject trigger, string message, Collider other)
        {
            if (!trigger.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in trigger.GetComponents<MonoBehaviour>())
                Send(b, message, other);
        }

        // The first object from the one pressed upward with an active handler gets the event.
        // As in the engine, pointerPress is only set after the down handlers have run.
        private static void Pointer<T>(GameObject pressed, Action<T, PointerEventData> send, bool pressSet = true)
        {
            if (!pressed.activeInHierarchy)
                return;
            PointerEventData data = new PointerEventData
            {
                pointerPress = pressSet ? pressed : null,
                pointerCurrentRaycast = new RaycastResult { gameObject = pressed }
            };
            for (Transform t = pressed.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToArray();
                if (handlers.Length == 0)
                    continue;
                foreach (T handler in handlers)
                {
                    try
                    {
                        send(handler, data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
                return;
            }
        }

        private static bool IsLive(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Calls a message by name, public or private; like the engine, an exception is logged.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, AnyInstance);
                messages[(b.GetType(), message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Awake for each behaviour on an active object that has not had it, unless a scene is filling.
        internal static void AwakePending()
        {
            if (filling)
                return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in coroutines)
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    components.Remove(c);
                }
                objects.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                components.Remove(component);
            }
            obj.destroyed = true;
            StopInactiveCoroutines();
        }

        internal static void LoadScene(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it is not in the build list.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null && !go.keepOnLoad)
                    DestroyNow(go);
            activeScene = buildIndex;
            filling = true;
            try
            {
                scenes[buildIndex].fill();
            }
            finally
            {
                filling = false;
            }
            AwakePending();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            int index = Engine.activeScene;
            // With no scene loaded the index is -1 and the name null; in Unity a scene is always
            // active.
            return new Scene { buildIndex = index, name = index < 0 ? null : Engine.scenes[index].name };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the build list.");
                return;
            }
            // The scene is replaced within this call and its Awake calls run before it returns;
            // Unity's LoadScene completes the load during the next frame instead.
            Engine.LoadScene(index);
        }
    }
}
