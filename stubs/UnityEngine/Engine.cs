// Stand-in for the Unity engine (UnityEngine): the player loop that the host steps one frame at a time.
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Invocation
        {
            public Object owner;
            public Action action;
            public float fDue, fRepeat;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int nFrame;

        /// <summary>
        /// Runs one frame of 0.02 s: Awake, Start, FixedUpdate, the trigger check, Update, due invokes, LateUpdate.
        /// </summary>
        public static void Step()
        {
            Run("Awake", component => !component.bAwoken && (component.bAwoken = true));
            Run("Start", component => component.bAwoken && !component.bStarted && (component.bStarted = true));
            // This stub runs exactly one FixedUpdate per Step, with frames a fixed 0.02 s apart.
            // Unity runs FixedUpdate zero or more times per frame as real time passes.
            Run("FixedUpdate", component => component.bStarted);
            CheckTriggers();
            Run("Update", component => component.bStarted);
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (invocation.owner.bDestroyed)
                {
                    invocations.Remove(invocation);
                }
                else if (invocation.fDue <= Time.time + 0.001f)
                {
                    if (invocation.fRepeat > 0)
                    {
                        invocation.fDue += invocation.fRepeat;
                    }
                    else
                    {
                        invocations.Remove(invocation);
                    }
                    invocation.action();
                }
            }
            Run("LateUpdate", component => component.bStarted);
            Time.time = ++nFrame * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Empties the scene, the timers and the clock.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject obj in objects)
            {
                obj.bDestroyed = true;
                obj.components.ForEach(component => component.bDestroyed = true);
            }
            objects.Clear();
            invocations.Clear();
            touching.Clear();
            nFrame = 0;
            Time.time = 0;
        }

        internal static void Schedule(Object owner, Action action, float fDelay, float fRepeat) =>
            invocations.Add(new Invocation { owner = owner, action = action, fDue = Time.time + fDelay, fRepeat = fRepeat });

        internal static List<T> Active<T>() =>
            objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components.OfType<T>()).ToList();

        /// <summary>
        /// Calls a method found by name, private ones included, when the component has it.
        /// </summary>
        internal static void Call(Component component, string methodName, params object[] args)
        {
            Type type = component.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, methodName)] = method;
            }
            method?.Invoke(component, args);
        }

        static void Run(string methodName, Func<Component, bool> when)
        {
            foreach (GameObject obj in objects.ToArray())
            {
                foreach (Component component in obj.components.ToArray())
                {
                    if (!obj.bDestroyed && obj.activeInHierarchy && when(component))
                    {
                        Call(component, methodName);
                    }
                }
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects when two spheres, one of them a trigger, begin to overlap.
        /// </summary>
        static void CheckTriggers()
        {
            List<SphereCollider> spheres = Active<SphereCollider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < spheres.Count; i++)
            {
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    // No Rigidbody is needed here, unlike Unity, which sends trigger messages only
                    // when one of the pair has one. This stub never sends OnTriggerExit.
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            HashSet<(Collider, Collider)> entered = new HashSet<(Collider, Collider)>(now.Where(pair => !touching.Contains(pair)));
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }
    }
}
