// Stand-in for the Unity engine player's frame loop. RunFrame runs one frame: Start for new
// scripts, Update, the coroutines, LateUpdate, then the objects destroyed during the frame. The
// engine's messages are found by name on the MonoBehaviours that declare them; an exception in one
// is printed and kept in exceptions, and the frame goes on, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Every exception a script threw, in order.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static int frameCount { get; private set; }
        public static bool isQuitting { get; private set; }

        /// <summary>
        /// The objects at the top of the scene, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> rootObjects
        {
            get { return roots.Where(r => !r.isDestroyed); }
        }

        public static void RunFrame()
        {
            Time.BeginFrame();

            var behaviours = LiveBehaviours().ToList();
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.started && IsLive(behaviour))
                {
                    behaviour.started = true;
                    SendMessage(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (IsLive(behaviour))
                    SendMessage(behaviour, "Update");
            }

            StepCoroutines();

            foreach (var behaviour in behaviours)
            {
                if (IsLive(behaviour))
                    SendMessage(behaviour, "LateUpdate");
            }

            DestroyPending();
            Input.EndFrame();
            frameCount++;
        }

        /// <summary>
        /// Sends OnApplicationPause to every script that declares it.
        /// </summary>
        public static void SetPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        /// <summary>
        /// Sends OnApplicationQuit once; the player stops after the frame.
        /// </summary>
        public static void Quit()
        {
            if (isQuitting)
                return;
            isQuitting = true;
            Broadcast("OnApplicationQuit");
        }

        /// <summary>
        /// Ends every object of the scene and forgets the frame loop's state, for a fresh start.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList())
                ScheduleDestroy(root);
            DestroyPending();
            roots.Clear();
            _coroutines.Clear();
            exceptions.Clear();
            Input.EndFrame();
            Application.Reset();
            isQuitting = false;
        }

        /// <summary>
        /// A script runs while it is awake, enabled and active, and neither it nor its object is
        /// about to be destroyed.
        /// </summary>
        private static bool IsLive(Behaviour behaviour)
        {
            if (behaviour.isDestroyed || !behaviour.awoken || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy || _pendingDestroy.Contains(behaviour))
                return false;
            for (var t = behaviour.transform; t != null; t = t.parent)
            {
                if (_pendingDestroy.Contains(t.gameObject))
                    return false;
            }
            return true;
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (var root in roots.ToList())
            {
                foreach (var behaviour in LiveBehaviours(root))
                    yield return behaviour;
            }
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours(GameObject go)
        {
            if (go.isDestroyed || !go.activeSelf)
                yield break;
            foreach (var component in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (IsLive(component))
                    yield return component;
            }
            foreach (var child in go.transform.children.ToList())
            {
                foreach (var behaviour in LiveBehaviours(child.gameObject))
                    yield return behaviour;
            }
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (var behaviour in LiveBehaviours().ToList())
            {
                if (IsLive(behaviour))
                    SendMessage(behaviour, message, args);
            }
        }

        /// <summary>
        /// Awake, then OnEnable, for a component added to an active object.
        /// </summary>
        internal static void Awaken(Component component)
        {
            if (component.awoken)
                return;
            component.awoken = true;
            SendMessage(component, "Awake");
            Enable(component);
        }

        private static void Enable(Component component)
        {
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && !behaviour.isDestroyed && !behaviour.onEnableSent && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.onEnableSent = true;
                SendMessage(behaviour, "OnEnable");
            }
        }

        private static void Disable(Component component)
        {
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.onEnableSent)
            {
                behaviour.onEnableSent = false;
                SendMessage(behaviour, "OnDisable");
            }
        }

        internal static void SetEnabled(Behaviour behaviour, bool enabled)
        {
            if (!behaviour.awoken)
                return;
            if (enabled)
                Enable(behaviour);
            else
                Disable(behaviour);
        }

        /// <summary>
        /// Wakes, enables or disables the scripts of an object whose activeInHierarchy changed, and
        /// of its active children.
        /// </summary>
        internal static void OnActiveChanged(GameObject go, bool becameActive)
        {
            foreach (var component in go.components.ToList())
            {
                if (!becameActive)
                    Disable(component);
                else if (!component.awoken)
                    Awaken(component);
                else
                    Enable(component);
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf && !child.gameObject.isDestroyed)
                    OnActiveChanged(child.gameObject, becameActive);
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!_pendingDestroy.Contains(obj))
                _pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Application.LoadLevel: every object not kept with DontDestroyOnLoad ends.
        /// </summary>
        internal static void UnloadScene()
        {
            foreach (var root in roots.ToList())
            {
                if (!root.keepOnLoad)
                    ScheduleDestroy(root);
            }
        }

        private static void DestroyPending()
        {
            while (_pendingDestroy.Count > 0)
            {
                var obj = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed)
                return;

            var component = obj as Component;
            // Destroying a Transform here destroys its whole object; the engine refuses that with
            // an error and destroys nothing.
            if (component is Transform)
                obj = component.gameObject;
            else if (component != null)
            {
                Disable(component);
                if (component.awoken)
                    SendMessage(component, "OnDestroy");
                component.gameObject.RemoveComponent(component);
                component.isDestroyed = true;
                return;
            }

            var go = (GameObject)obj;
            if (go.activeInHierarchy)
                OnActiveChanged(go, false);
            SendOnDestroy(go);
            var parent = go.transform.parent;
            if (parent != null)
                parent.children.Remove(go.transform);
            roots.Remove(go);
            MarkDestroyed(go);
        }

        private static void SendOnDestroy(GameObject go)
        {
            foreach (var component in go.components.Where(c => c.awoken).ToList())
                SendMessage(component, "OnDestroy");
            foreach (var child in go.transform.children.ToList())
                SendOnDestroy(child.gameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.isDestroyed = true;
            foreach (var component in go.components)
                component.isDestroyed = true;
            foreach (var child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        internal static void StartCoroutine(Coroutine coroutine)
        {
            _coroutines.Add(coroutine);
            // The first step runs even when the owner's object is inactive, and the next
            // StepCoroutines drops it. The engine refuses to start a coroutine on an inactive
            // object and logs an error.
            coroutine.Step();
        }

        private static void StepCoroutines()
        {
            foreach (var coroutine in _coroutines.ToList())
            {
                if (coroutine.isDone || coroutine.owner.isDestroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    _coroutines.Remove(coroutine);
                    continue;
                }
                // Step keeps a resume time only for WaitForSeconds, so a yielded Coroutine or
                // other instruction resumes on the next frame. The engine waits for a yielded
                // Coroutine to finish.
                if (coroutine.lastFrame < frameCount && Time.time >= coroutine.resumeTime)
                    coroutine.Step();
            }
        }

        /// <summary>
        /// Calls the method of that name which the component's class, or the nearest base class,
        /// declares; nothing when there is none.
        /// </summary>
        internal static void SendMessage(Component component, string message, params object[] args)
        {
            if (!(component is MonoBehaviour))
                return;

            var type = component.GetType();
            var key = type.FullName + "." + message + "/" + args.Length;
            MethodInfo method;
            if (!_messages.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _messages[key] = method;
            }
            if (method == null)
                return;

            try
            {
                // The return value is dropped, so a message declared as an IEnumerator, such as a
                // coroutine Start, only creates its enumerator and its body never runs. The engine
                // runs such a Start as a coroutine.
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException);
            }
        }

        internal static void ReportException(Exception e)
        {
            exceptions.Add(e);
            System.Console.Error.WriteLine("Exception: " + e);
        }
    }
}
