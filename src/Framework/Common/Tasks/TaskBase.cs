/*
 * Gives a task a single finish: Start marks it running, and a subclass ends it with Complete or
 * Fail, which store the result and pass the task to onFinish. Results that come before Start,
 * after the first finish or after Dispose are dropped.
 */
using System;

namespace Framework.Common.Tasks
{
    /// <summary>
    /// A step that Start begins and that ends once, by Complete or Fail; onFinish then gets it.
    /// </summary>
    public class TaskBase : IDisposable
    {
        public TaskState state { get; private set; }
        public bool isStarted { get; private set; }
        public bool isDisposed { get; private set; }

        public Action<TaskBase> onFinish;

        public virtual void Start()
        {
            isStarted = true;
            state = TaskState.Running;
        }

        protected void Complete()
        {
            Finish(TaskState.Complete);
        }

        protected void Fail()
        {
            Finish(TaskState.Failed);
        }

        private void Finish(TaskState result)
        {
            // state defaults to Running, the enum's zero value, so isStarted is what rejects a
            // finish that comes before Start.
            if (!isStarted || state != TaskState.Running || isDisposed)
            {
                return;
            }
            state = result;
            if (onFinish != null)
            {
                onFinish(this);
            }
        }

        public virtual void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            onFinish = null;
        }
    }
}
