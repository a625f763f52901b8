using System.Collections.Generic;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    /// <summary>
    /// The timeline of one process: its events (ms from the start) and its end time.
    /// </summary>
    public class ProcessData
    {
        public int EndTime;
        public List<ProcessDataEvent> EventList = new List<ProcessDataEvent>();
    }

    public class ProcessDataEvent
    {
        public int Time;
        public ProcessEventType EventType;
        public int Index;
    }
}
