using System;
using System.Threading;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// A random generator per thread, each seeded differently.
    /// </summary>
    public static class ThreadSafeRandom
    {
        private static int _seed = Environment.TickCount;

        [ThreadStatic]
        private static Random _random;

        public static Random ThisThreadsRandom
        {
            get { return _random ?? (_random = new Random(Interlocked.Increment(ref _seed))); }
        }
    }
}
