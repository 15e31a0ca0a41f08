/*
 * Runs child tasks as one task: Start launches the first child, or all of them when parallel, and
 * each child reports back to OnTaskFinish through its onFinish hook. Completed children are
 * counted until the count equals the list size, and then the queue completes and raises its
 * COMPLETE event. A failed child fails the queue at once.
 */
using System.Collections.Generic;

namespace Framework.Common.Tasks
{
    /// <summary>
    /// Runs its tasks one after another, or all at once when parallel; raises
    /// AppTaskQueueEvent.COMPLETE when every task has completed. With FailOnAnyTask a failed task
    /// fails the queue and the tasks after it never start.
    /// </summary>
    public class TaskQueue : TaskBase
    {
        public enum TaskQueueMode
        {
            FailOnAnyTask
        }

        private readonly List<TaskBase> _tasks = new List<TaskBase>();
        private readonly TaskQueueMode _mode;
        private readonly bool _parallel;
        /// <summary>
        /// In sequential mode this is also the index of the next child: with three tasks, a count
        /// of 1 starts _tasks[1], and a count of 3 completes the queue.
        /// </summary>
        private int _completeCount;

        public TaskQueue(TaskQueueMode mode, bool parallel)
        {
            _mode = mode;
            _parallel = parallel;
            eventMessenger = new EventMessenger();
        }

        public EventMessenger eventMessenger { get; private set; }

        public void AddTask(TaskBase task)
        {
            _tasks.Add(task);
        }

        public override void Start()
        {
            base.Start();
            // With no children nothing would ever call back, so the queue completes here.
            if (_tasks.Count == 0)
            {
                OnAllComplete();
                return;
            }
            if (_parallel)
            {
                // Iterating a copy keeps the loop valid if _tasks changes while a child starts, as
                // it does when Dispose calls Clear.
                foreach (var task in _tasks.ToArray())
                {
                    StartTask(task);
                }
            }
            else
            {
                StartTask(_tasks[0]);
            }
        }

        private void StartTask(TaskBase task)
        {
            task.onFinish = OnTaskFinish;
            task.Start();
        }

        private void OnTaskFinish(TaskBase task)
        {
            // Once the queue has completed or failed, children that finish later change nothing.
            if (state != TaskState.Running)
            {
                return;
            }
            if (task.state == TaskState.Failed && _mode == TaskQueueMode.FailOnAnyTask)
            {
                Fail();
                return;
            }

            _completeCount++;
            if (_completeCount == _tasks.Count)
            {
                OnAllComplete();
            }
            else if (!_parallel)
            {
                StartTask(_tasks[_completeCount]);
            }
        }

        private void OnAllComplete()
        {
            Complete();
            eventMessenger.Raise(new SimpleEvent(AppTaskQueueEvent.COMPLETE));
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            foreach (var task in _tasks)
            {
                task.Dispose();
            }
            _tasks.Clear();
            eventMessenger.Dispose();
            base.Dispose();
        }
    }
}
