/*
 * Moves a unit's view with a NavMeshAgent added at Init, and paces it so that a move ends near a
 * requested time. SetPosition stores a time budget and either paths to the point or, when the view
 * is inactive, warps there. Each Update counts the budget down and sets the speed to cover the
 * remaining distance in the remaining time, capped at 1.2 times normal speed, and uses normal
 * speed within 3 units. Ground units also switch the Run animation on and off from the agent's
 * velocity.
 */
using ClientFramework;
using UnityEngine;

namespace GameVis.TR.Components {
    public class MovementComponent : EntityComponent {
        public NavMeshAgent navAgent { get; private set; }
        public Animator animator { get; private set; }

        private float _normalSpeed;
        public float _destinationTime;

        private bool _viewRunning;
        private bool _airUnit;

        public MovementComponent() {
        }

        protected override void Awake() {
            base.Awake();
            type = 1;
        }

        public void Init(GameObject viewGO, float speed, bool airUnit) {
            _normalSpeed = speed;
            _airUnit = airUnit;
            // Expects a Prefab/Obj child with an Animator, the same path the actions use.
            animator = viewGO.transform.Find("Prefab/Obj").GetComponent<Animator>();
            
            animator.logWarnings = false;
            navAgent = viewGO.AddComponent<NavMeshAgent>();
            navAgent.radius = 0.25f;
            navAgent.speed = _normalSpeed;
            // Acceleration follows speed here and in every Update.
            navAgent.acceleration = _normalSpeed;
            navAgent.autoBraking = true;
            navAgent.angularSpeed = 360f * 2;
            navAgent.stoppingDistance = 0.5f;
            navAgent.height = 1f;

            if(_airUnit) {
                // Air units are raised 3 units above the navmesh surface.
                navAgent.baseOffset = 3;
            }
        }

        public void SetPosition(Vector3 newPos, float destinationTime) {
            _destinationTime = destinationTime;
            // SetDestination needs an active agent, so an inactive view is moved at once with
            // Warp.
            if(navAgent.gameObject.activeInHierarchy) {
                navAgent.SetDestination(newPos);
            } else {
                navAgent.Warp(newPos);
            }
        }

        protected override void Update() {
            if(_destinationTime > 0) {
                _destinationTime -= Time.deltaTime;
                // When the budget runs out in this frame, the method returns before the animation
                // check and base.Update for this one frame.
                if(_destinationTime <= 0) {
                    _destinationTime = 0f;
                    return;
                }
                float distance = Vector3.Distance(navAgent.transform.position, navAgent.destination);
                if(distance <= 3f) {
                    navAgent.speed = _normalSpeed;

                } else {
                    // E.g. 6 units left with 2 s remaining asks for 3 units/s; with a normal speed
                    // of 2 this is clamped to 2.4.
                    navAgent.speed = Mathf.Clamp(distance / _destinationTime, 0f, _normalSpeed * 1.2f);
                }
                navAgent.acceleration = navAgent.speed;

            } else {
                float distance = Vector3.Distance(navAgent.transform.position, navAgent.destination);
                if(distance <= 3f) {
                    navAgent.speed = _normalSpeed;

                } else {
                    // With no budget, a destination more than 3 units away uses the 1.2 times cap
                    // outright.
                    navAgent.speed = _normalSpeed * 1.2f;
                }
                navAgent.acceleration = navAgent.speed;
            }

            // Change run animation
            if(!_airUnit && animator != null) {
                // Run is set only when the state changes, using the same 0.5 velocity threshold in
                // both directions.
                if(!_viewRunning) {
                    if(navAgent.velocity.magnitude > 0.5f) {
                        _viewRunning = true;
                        animator.SetBool("Run", true);
                    }
                } else {
                    if(navAgent.velocity.magnitude < 0.5f) {
                        _viewRunning = false;
                        animator.SetBool("Run", false);
                    }
                }
            }

            base.Update();
        }

        public override void Dispose() {
            if(isDisposed) {
                return;
            }
            navAgent = null;
            base.Dispose();
        }
    } 
}
