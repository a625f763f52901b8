/*
功能:单线程游戏任务处理
*/
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Quaterex CoroutineTask.
    /// </summary>
    public abstract class CoroutineTask : Task
    {
        /// <summary>
        /// Iterator for the current run; created on the first tick and kept, so each later tick
        /// resumes after the last yield.
        /// </summary>
        public IEnumerator coroutine;

        protected abstract IEnumerator CoroutineMethod();

        public CoroutineTask(string name_, int priority_)
            : base(name_, priority_)
        { }

        /// <summary>
        /// Returns MoveNext's result: true while the coroutine still yields, false once it has
        /// finished.
        /// </summary>
        protected override bool OnTick()
        {
            if (coroutine == null)
            {
                coroutine = CoroutineMethod();

            }
            return coroutine.MoveNext();
        }
    }
}
