// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour. The engine's messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause,
// OnApplicationQuit) are called by PlayerLoop on the MonoBehaviours that declare them.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Copies what Instantiate keeps of an engine component.
        /// </summary>
        internal virtual void CopyFrom(Component original)
        {
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool onEnableSent;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                PlayerLoop.SetEnabled(this, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            PlayerLoop.StartCoroutine(coroutine);
            return coroutine;
        }
    }
}
