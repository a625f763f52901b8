using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Holds the started tasks and ticks the running ones once per frame, in start order.
    /// </summary>
    public class TaskManager
    {
        private static TaskManager _instance;

        public static TaskManager instance
        {
            get
            {
                return _instance ?? (_instance = new TaskManager());
            }
        }

        private readonly List<Task> _tasks = new List<Task>();

        internal void Register(Task task)
        {
            if (!_tasks.Contains(task))
            {
                _tasks.Add(task);
            }
        }

        internal void Unregister(Task task)
        {
            _tasks.Remove(task);
        }

        /// <summary>
        /// Tasks started during this tick wait for the next one.
        /// </summary>
        public void Tick()
        {
            foreach (Task task in _tasks.ToArray())
            {
                task.Tick();
            }
        }

        /// <summary>
        /// Drops every task without stopping it: the client is shutting down.
        /// </summary>
        public void Destroy()
        {
            _tasks.Clear();
        }
    }
}
