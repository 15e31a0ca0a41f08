/*
 * Root application component that sets itself up once in Awake. It publishes a static instance and
 * keeps its GameObject across scene loads. It creates the state machine and an initialization task
 * queue, attaches camera and canvas controllers to the "Camera" and "Canvas" children, and creates
 * the UI blocker and the app user. The queue starts only in Start, so tasks can be added during
 * initialization, and its completion reaches the overridable OnInitializationComplete. Each frame
 * it runs registered callbacks and routes Escape to the top window or screen; quitting disposes
 * everything.
 */
using System;
using System.Collections.Generic;
using Framework.Common;
using Framework.Common.Tasks;
using UnityEngine;

namespace ClientFramework.App
{
    public class ClientApplication : PumpBehaviour
    {
        public static ClientApplication instance { get; private set; }

        public CameraController cameraController { get; protected set; }
        public CanvasController canvasController { get; protected set; }
        public StateMachine<byte> stateMachine { get; protected set; }
        /// <summary>
        /// Fails as a whole if any task fails, and raises COMPLETE when done.
        /// </summary>
        protected TaskQueue _initializationTaskQueue;
        public AppUser appUser { get; protected set; }
        public bool isApplicationQuit { get; protected set; }
        public MassDisposer massDisposer
        {
            get { return _massDisposer; }
        }

        protected override void Awake()
        {
            base.Awake();

            Initialize();
        }

        protected override bool Initialize()
        {
            // When the base reports failure, none of the setup below runs, including publishing
            // instance.
            if (!base.Initialize()) return false;

            instance = this;

            // Unity keeps updating the player while the application is in the background.
            Application.runInBackground = true;
            DontDestroyOnLoad(gameObject);

            stateMachine = new StateMachine<byte>();
            _initializationTaskQueue = new TaskQueue(TaskQueue.TaskQueueMode.FailOnAnyTask, false);
            _initializationTaskQueue.eventMessenger.AddListener(AppTaskQueueEvent.COMPLETE, OnInitializationTaskComplete);

            //init camera controller
            var cameraTransform = transform.Find("Camera");
            if (cameraTransform != null)
            {
                // The controller is added to the GameObject that carries the child's Camera.
                cameraController = cameraTransform.GetComponent<Camera>().gameObject.AddComponent<CameraController>();
            }
            else
            {
                Debug.LogWarning("No camera found");
            }

            //init canvas controller
            var canvasTransform = transform.Find("Canvas");
            if (canvasTransform != null)
            {
                canvasController = canvasTransform.GetComponent<Canvas>().gameObject.AddComponent<CanvasController>();
            }
            else
            {
                Debug.LogWarning("No canvas found");
            }

            //init ui locker
            ClientFramework.UI.UIBlocker.Create();

            // Runs last, so overrides can rely on the camera, canvas and UI blocker being set up.
            InitAppUser();

            return true;
        }

        protected override void Start()
        {
            _initializationTaskQueue.Start();
        }

        private void OnInitializationTaskComplete(IEvent e)
        {
            OnInitializationComplete();
        }

        protected virtual void OnInitializationComplete()
        {
        }

        protected virtual void InitAppUser()
        {
            // Creates a plain AppUser only when none is set, so an override that assigns appUser
            // first keeps its own user.
            if (appUser == null) appUser = new AppUser();
        }

        public virtual UI.Windows.ModalWindow ShowMessageWindow(string caption, string description, Action onOk = null)
        {
            return UI.Windows.Default.MessageWindow.Create(caption, description, onOk);
        }

        public virtual UI.Windows.ModalWindow ShowYesNoWindow(string caption, string description, Action onYes = null, Action onNo = null, string yesText = null, string noText = null)
        {
            return UI.Windows.Default.YesNoWindow.Create(caption, description, onYes, onNo, yesText, noText);
        }

        public virtual UI.Windows.ModalWindow ShowWaitWindow(string caption, string description, Action onCancel = null)
        {
            return UI.Windows.Default.WaitWindow.Create(caption, description, onCancel);
        }

        /// <summary>
        /// Callbacks grouped by the frame phase they run in. The same action can be registered more
        /// than once, and it then runs once per registration.
        /// </summary>
        private readonly Dictionary<ActionType, List<Action>> _actions = new Dictionary<ActionType, List<Action>>();

        public void AddAction(Action action, ActionType actionType = ActionType.Update)
        {
            if (!_actions.ContainsKey(actionType)) _actions.Add(actionType, new List<Action>());
            _actions[actionType].Add(action);
        }

        public void RemoveAction(Action action, ActionType actionType = ActionType.Update)
        {
            // Removes one registration of the action; an unknown phase or action is ignored.
            if (_actions.ContainsKey(actionType)) _actions[actionType].Remove(action);
        }

        protected override void Update()
        {
            if (_actions.ContainsKey(ActionType.Update))
            {
                // A copy is iterated so actions may add or remove actions while running. Such
                // changes take effect on the next frame.
                List<Action> actions = new List<Action>(_actions[ActionType.Update]);
                foreach (Action action in actions)
                {
                    action.Invoke();
                }
            }

            // On Android, Unity delivers the hardware back button as Escape.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnNativeBackButton();
            }
        }

        private void OnNativeBackButton()
        {
            // An open modal window takes the back press before the current screen. With neither
            // open, nothing happens.
            if (UI.Windows.ModalWindowsManager.instance.currentWindow != null)
            {
                UI.Windows.ModalWindowsManager.instance.currentWindow.OnNativeBackButton();
            }
            else if (UI.Screens.ScreenManager.instance.currentScreen != null)
            {
                UI.Screens.ScreenManager.instance.currentScreen.OnNativeBackButton();
            }
        }

        protected override void LateUpdate()
        {
            if (!_actions.ContainsKey(ActionType.LateUpdate)) return;
            List<Action> actions = new List<Action>(_actions[ActionType.LateUpdate]);
            foreach (Action action in actions)
            {
                action.Invoke();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            Debug.Log("OnApplicationQuit");
            isApplicationQuit = true;
            // The quit flag is set before disposing, so disposal code can tell that the
            // application is shutting down.
            Dispose();
        }

        public override void Dispose()
        {
            if (isDisposed) return;

            // Owned objects are torn down first; instance is cleared only after base disposal.
            if (_initializationTaskQueue != null)
            {
                _initializationTaskQueue.Dispose();
                _initializationTaskQueue = null;
            }

            if (stateMachine != null)
            {
                stateMachine.Clear(false);
                stateMachine = null;
            }

            UI.UIBlocker.Destroy();

            if (cameraController != null)
            {
                cameraController.Dispose();
                cameraController = null;
            }

            if (canvasController != null)
            {
                canvasController.Dispose();
                canvasController = null;
            }

            _actions.Clear();

            base.Dispose();
            instance = null;
        }
    }
}
