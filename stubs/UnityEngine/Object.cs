// Stand-in for the Unity engine (not the engine itself): the object model that the game's scripts use,
// with the engine behaviours they rely on. Player.cs plays the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Clones a GameObject with its components and their field values; Awake runs for an active clone.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            Player.built.Remove(clone);
            Player.scene.Add(clone);
            clone.transform.position = original.transform.position;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                clone.components.Add(component.CopyTo(clone));
            }
            Player.Awaken(clone.Tree());
            return clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Player.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(GameObject obj)
        {
            obj.Remove();
        }

        /// <summary>Nothing to do with a single scene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Player.built.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Activating runs the Awake not yet run under it; deactivating stops the coroutines under it.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Player.Awaken(Tree());
            }
            else
            {
                foreach (MonoBehaviour behaviour in Tree().SelectMany(o => o.components).OfType<MonoBehaviour>())
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Player.Awaken(new[] { this });
            return component;
        }

        /// <summary>The first active GameObject of that name.</summary>
        public static GameObject Find(string name)
        {
            return Player.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>This object and all under it, parents before children.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Tree()));
        }

        internal void Remove()
        {
            SetActive(false);
            foreach (GameObject o in Tree())
            {
                Player.scene.Remove(o);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>World positions; moving a transform moves its children.</summary>
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 worldPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get { return worldPosition; }
            set { Move(value.x - worldPosition.x, value.y - worldPosition.y, value.z - worldPosition.z); }
        }

        /// <summary>Setting it keeps the world position and puts the child last.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        private void Move(float x, float y, float z)
        {
            worldPosition = new Vector3(worldPosition.x + x, worldPosition.y + y, worldPosition.z + z);
            foreach (Transform child in children)
            {
                child.Move(x, y, z);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine, this);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            coroutines.RemoveAll(c => c.routine == routine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = copy.started = false;
            copy.coroutines = new List<Coroutine>();
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SerializeField : Attribute
    {
    }
}
