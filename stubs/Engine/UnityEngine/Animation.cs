// Stand-in for the Unity engine's Animator and NavMeshAgent (the pre-5.5 UnityEngine.NavMeshAgent).
// The animator plays nothing and records its parameters. The agent has no navigation mesh: it goes
// straight to its destination at its speed, one step a frame, and stops within stoppingDistance.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public bool logWarnings = true;

        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>
        /// Names build up in triggers and nothing consumes them here, unlike Unity, where a trigger
        /// stays set until a transition uses it.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public float acceleration = 8f;
        public float angularSpeed = 120f;
        public bool autoBraking = true;
        public float baseOffset;
        public float height = 2f;
        public float radius = 0.5f;
        public float stoppingDistance;

        private bool _hasDestination;

        public Vector3 destination { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            _hasDestination = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition + new Vector3(0f, baseOffset, 0f);
            destination = newPosition;
            _hasDestination = false;
            velocity = Vector3.zero;
            return true;
        }

        private void Update()
        {
            velocity = Vector3.zero;
            if (!_hasDestination)
                return;
            var target = destination + new Vector3(0f, baseOffset, 0f);
            var offset = target - transform.position;
            var distance = offset.magnitude;
            if (distance <= stoppingDistance || distance < 1e-4f)
                return;
            // Full speed from the first frame with an instant turn: acceleration, angularSpeed and
            // autoBraking are unused, unlike Unity's agent.
            var step = Mathf.Min(speed * Time.deltaTime, distance);
            velocity = offset.normalized * speed;
            transform.position = transform.position + offset.normalized * step;
            transform.rotation = Quaternion.LookRotation(new Vector3(offset.x, 0f, offset.z) + Vector3.forward * 1e-5f, Vector3.up);
        }
    }
}
