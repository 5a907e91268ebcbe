// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms of the scene.
namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool bDestroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.bDestroyed;
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the object with its components, their field values included.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, the clone keeps the original's name with no "(Clone)" suffix, and
            // child objects are not copied. Components are also copied shallowly, so their
            // reference-type fields stay shared with the original.
            GameObject clone = new GameObject(original.name) { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone;
        }

        /// <summary>
        /// Destruction happens at once here; Unity delays it until the end of the current frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            foreach (Transform child in obj.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            foreach (Component component in obj.components)
            {
                if (component.bAwoken)
                {
                    Engine.Call(component, "OnDestroy");
                }
                component.bDestroyed = true;
            }
            obj.bDestroyed = true;
            obj.transform.parent?.children.Remove(obj.transform);
            Engine.objects.Remove(obj);
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag here; Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake runs here. Unity calls Awake on a new component at once when its object is
            // active.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                Engine.Call(component, methodName, value == null ? new object[0] : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool bAwoken, bStarted;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Engine.Schedule(this, () => Engine.Call(this, methodName), time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Schedule(this, () => Engine.Call(this, methodName), time, repeatRate);
    }

    /// <summary>
    /// Position and rotation, local to the parent; there is no scale.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform transParent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => transParent;
            set
            {
                Vector3 vecPos = position;
                Quaternion rot = rotation;
                transParent?.children.Remove(this);
                transParent = value;
                value?.children.Add(this);
                position = vecPos;
                rotation = rot;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => transParent == null ? localPosition : transParent.TransformPoint(localPosition);
            set => localPosition = transParent == null ? value : transParent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => transParent == null ? localRotation : transParent.rotation * localRotation;
            set => localRotation = transParent == null ? value : Quaternion.Inverse(transParent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 vecDir = worldPosition - position;
            if (vecDir.magnitude > 0)
            {
                rotation = Quaternion.LookRotation(vecDir, Vector3.up);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
    }
}
