using System;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// A unit of work ticked by the TaskManager while it runs. Stop runs OnStop first and raises onStop last,
    /// so listeners see the task's final results.
    /// </summary>
    public class Task
    {
        public string name { get; private set; }

        public TaskState state { get; private set; }

        public event Action<Task> onStop;

        /// <summary>
        /// The second argument (a priority or stack size to its callers) does not change how the task runs.
        /// </summary>
        public Task(string name, int priority)
        {
            this.name = name;
            this.state = TaskState.Init;
        }

        /// <summary>
        /// Starts a new or stopped task. OnStart returning false refuses the start: the task ends as Stopped
        /// without OnStop or onStop.
        /// </summary>
        public bool Start()
        {
            if (state == TaskState.Running || state == TaskState.Paused)
            {
                return false;
            }
            state = TaskState.Running;
            TaskManager.instance.Register(this);
            if (!OnStart())
            {
                state = TaskState.Stopped;
                TaskManager.instance.Unregister(this);
                return false;
            }
            return state != TaskState.Stopped;
        }

        public void Stop()
        {
            if (state != TaskState.Running && state != TaskState.Paused)
            {
                return;
            }
            state = TaskState.Stopped;
            TaskManager.instance.Unregister(this);
            OnStop();
            if (onStop != null)
            {
                onStop(this);
            }
        }

        public void Pause()
        {
            if (state != TaskState.Running)
            {
                return;
            }
            state = TaskState.Paused;
            OnPause();
        }

        /// <summary>
        /// OnResume returning false stops the task.
        /// </summary>
        public void Resume()
        {
            if (state != TaskState.Paused)
            {
                return;
            }
            state = TaskState.Running;
            if (!OnResume())
            {
                Stop();
            }
        }

        /// <summary>
        /// Called by the TaskManager once per tick while running; OnTick returning false stops the task.
        /// </summary>
        internal void Tick()
        {
            if (state == TaskState.Running && !OnTick())
            {
                Stop();
            }
        }

        protected virtual bool OnStart()
        {
            return true;
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual bool OnResume()
        {
            return true;
        }

        protected virtual bool OnTick()
        {
            return true;
        }
    }
}
