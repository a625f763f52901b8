using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// Runs actions after a number of client ticks. GameClient calls Tick once per frame.
    /// </summary>
    public static class Timer
    {
        private static readonly List<KeyValuePair<int, Action>> _actions = new List<KeyValuePair<int, Action>>();
        private static int _tickCount;

        /// <summary>
        /// The action runs on the given tick from now (at least the next one).
        /// </summary>
        internal static void AfterTicks(int ticks, Action action)
        {
            _actions.Add(new KeyValuePair<int, Action>(_tickCount + Math.Max(ticks, 1), action));
        }

        public static void Tick()
        {
            _tickCount++;
            foreach (KeyValuePair<int, Action> pair in _actions.ToArray())
            {
                if (pair.Key <= _tickCount)
                {
                    _actions.Remove(pair);
                    pair.Value();
                }
            }
        }
    }
}
