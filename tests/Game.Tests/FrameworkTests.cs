/*
 * Exercises framework pieces directly, without an app: TaskQueue ordering and its stop on failure,
 * StateMachine transitions, prefab instantiation and the deferred destruction of objects by
 * PlayerLoop. Step tasks finish synchronously inside Start and log their outcome, so the shared
 * log records which tasks ran and in what order. The prefab and destruction tests call
 * PlayerLoop.Reset before building objects and then check PlayerLoop.rootObjects.
 */
using System.Collections.Generic;
using ClientFramework.App;
using Framework.Common;
using Framework.Common.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Logs its outcome before calling Fail or Complete, so the entry is written even when
        /// failing stops the queue.
        /// </summary>
        private class Step : TaskBase
        {
            private readonly bool _fails;
            private readonly List<string> _log;

            public Step(List<string> log, bool fails)
            {
                _log = log;
                _fails = fails;
            }

            /// <summary>
            /// base.Start runs first; the task then finishes within this same call, with nothing
            /// left pending.
            /// </summary>
            public override void Start()
            {
                base.Start();
                _log.Add(_fails ? "fail" : "complete");
                if (_fails) Fail(); else Complete();
            }
        }

        [Fact]
        public void TaskQueueRunsInOrderAndStopsAtAFailingTask()
        {
            // -1 lets no task fail; 1 makes the second of the three tasks fail.
            foreach (var failing in new[] { -1, 1 })
            {
                var log = new List<string>();
                var queue = new TaskQueue(TaskQueue.TaskQueueMode.FailOnAnyTask, false);
                var completed = 0;
                queue.eventMessenger.AddListener(AppTaskQueueEvent.COMPLETE, e => completed++);
                for (int i = 0; i < 3; i++)
                    queue.AddTask(new Step(log, i == failing));

                queue.Start();

                // When task 1 fails, task 2 never starts, so the log holds only "complete" and
                // "fail". COMPLETE is not raised, and the queue ends Failed.
                Assert.Equal(failing < 0 ? new[] { "complete", "complete", "complete" } : new[] { "complete", "fail" }, log);
                Assert.Equal(failing < 0 ? 1 : 0, completed);
                Assert.Equal(failing < 0 ? TaskState.Complete : TaskState.Failed, queue.state);
            }
        }

        [Fact]
        public void StateMachineExitsTheCurrentStateAndEntersTheNextWithItsParameter()
        {
            var log = new List<string>();
            var machine = new StateMachine<byte>();
            machine.Add(1, p => log.Add("enter 1 " + p), () => log.Add("exit 1"));
            machine.Add(2, p => log.Add("enter 2 " + p));

            machine.SetState(1, "a");
            // Setting the current state again logs nothing: no exit, and no re-entry with "b".
            machine.SetState(1, "b");
            // Entering state 2 first runs state 1's exit callback; state 2 was added without one.
            machine.SetState(2, "c");

            Assert.Equal(new[] { "enter 1 a", "exit 1", "enter 2 c" }, log);
            Assert.Equal(2, machine.currentState);
        }

        [Fact]
        public void InstantiatedPrefabHasItsChildrenAndComponents()
        {
            PlayerLoop.Reset();
            var prefab = PrefabCache.Instance.GetPrefab("App/App");
            // The App prefab's TRApplication object sits at the root, with no parent.
            Assert.Null(prefab.GetComponent<App.TRApplication>().transform.parent);

            // Object.Instantiate returns an Object, hence the cast to GameObject.
            var card = (GameObject)Object.Instantiate(PrefabCache.Instance.GetPrefab("Game/UI/Card"));

            Assert.IsType<RectTransform>(card.transform);
            Assert.NotNull(card.GetComponent<Image>());
            Assert.NotNull(card.transform.Find("Mana/Cost").GetComponent<TMPro.TextMeshProUGUI>());
            Assert.NotNull(card.transform.Find("Icon/Image").GetComponent<Image>());
            // Find returns null for a path that does not exist.
            Assert.Null(card.transform.Find("Missing"));
            // The instantiated copy is registered among the root objects, which the final Reset
            // clears.
            Assert.Contains(card, PlayerLoop.rootObjects);
            PlayerLoop.Reset();
        }

        [Fact]
        public void DestroyedObjectEqualsNullAfterTheFrame()
        {
            PlayerLoop.Reset();
            var go = new GameObject("Doomed");
            var child = new GameObject("Child");
            child.transform.SetParent(go.transform);
            var image = child.AddComponent<Image>();

            Object.Destroy(go);
            // Destroy is deferred: until the frame runs, the object still compares as non-null.
            Assert.True(go != null);
            PlayerLoop.RunFrame();

            // After the frame, the destroyed object and the component on its child compare equal
            // to null through the overloaded ==, and the object converts to false.
            Assert.True(go == null);
            Assert.True(image == null);
            Assert.False(go);
            Assert.DoesNotContain(PlayerLoop.rootObjects, r => r.name == "Doomed");
        }
    }
}
