// Stand-in for the engine: objects, game objects, components and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists is null) && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            if (!Engine.pendingDestroy.Contains(obj))
                Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unlike Unity, where a child object logs a warning and is not kept, this stub marks
            // the child's root to be kept, so the whole hierarchy survives.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            if (value)
                Engine.AwakePending();
            else
                Engine.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            if (component is RectTransform rect)
            {
                UseRectTransform(rect);
                return component;
            }
            Attach(component);
            if (component is UIBehaviour || component is Canvas)
                UseRectTransform(new RectTransform());
            Engine.AwakePending();
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public bool CompareTag(string tag)
        {
            // Unlike Unity, which reports an error for a tag that is not defined, an undefined tag
            // here just gives false.
            return this.tag == tag;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Unlike Unity, which throws for a tag that is not defined, an unknown tag here simply
            // gives null.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (component is Transform t)
                transform = t;
        }

        // A UI object's Transform becomes a RectTransform that keeps its pose and hierarchy.
        private void UseRectTransform(RectTransform rect)
        {
            Transform old = transform;
            if (old is RectTransform)
                return;
            rect.gameObject = this;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            foreach (Transform child in old.children)
            {
                child.parentTransform = rect;
                rect.children.Add(child);
            }
            components[components.IndexOf(old)] = rect;
            Engine.components[Engine.components.IndexOf(old)] = rect;
            old.destroyed = true;
            transform = rect;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.MoveNext();
            if (!coroutine.done)
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines)
                if (coroutine.owner == this)
                    coroutine.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.now + time));
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done;
        internal double resumeAt;
        internal int lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs to the next yield and notes when to resume.
        internal void MoveNext()
        {
            lastFrame = Time.frameCount;
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
                done = true;
                return;
            }
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            // Only WaitForSeconds sets a resume time here. Any other yielded value, including a
            // Coroutine, leaves resumeAt at 0. Unity, by contrast, waits for a yielded Coroutine
            // to finish.
            resumeAt = wait == null ? 0 : Time.now + wait.seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
