using System;
using Framework.Common;
using UnityEngine;

namespace ClientFramework
{
    /// <summary>
    /// Base of the framework's scripts: the engine's messages as overridable methods, a guarded
    /// Initialize and Dispose, and a MassDisposer for objects that go with it. Dispose destroys
    /// the game object, or with _dontDestroyOnDispose only this component; an object destroyed by
    /// the engine is disposed.
    /// </summary>
    public class PumpBehaviour : MonoBehaviour, IDisposable
    {
        protected bool _dontDestroyOnDispose;
        protected MassDisposer _massDisposer = new MassDisposer();

        public bool isInitialized { get; private set; }
        public bool isDisposed { get; protected set; }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void LateUpdate()
        {
        }

        /// <summary>
        /// False when already initialized or disposed, so an override runs its body only once.
        /// </summary>
        protected virtual bool Initialize()
        {
            if (isInitialized || isDisposed) return false;
            isInitialized = true;
            return true;
        }

        private void OnDestroy()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            _massDisposer.Dispose();

            if (_dontDestroyOnDispose)
            {
                Destroy(this);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
