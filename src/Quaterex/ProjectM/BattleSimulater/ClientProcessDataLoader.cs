using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Process;

namespace Quaterex.ProjectM
{
    /// <summary>
    /// Reads ProcessData.json: an object keyed by animation (or effect) name, each holding an object
    /// keyed by FightProcessType name, each a ProcessData:
    /// {"Human": {"Slash": {"EndTime": 600, "EventList": [{"Time": 300, "EventType": "OnHit", "Index": 0}]}}}.
    /// </summary>
    public class ClientProcessDataLoader : IProcessDataLoader
    {
        private Dictionary<string, Dictionary<FightProcessType, ProcessData>> m_processDataMap;

        public ClientProcessDataLoader(string processDataText)
        {
            m_processDataMap = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Dictionary<FightProcessType, ProcessData>>>(processDataText);
        }

        public ProcessData GetProcessData(string animationName, FightProcessType processType)
        {
            Dictionary<FightProcessType, ProcessData> typeMap;
            ProcessData processData;
            if (animationName != null && m_processDataMap.TryGetValue(animationName, out typeMap) && typeMap.TryGetValue(processType, out processData))
            {
                return processData;
            }
            return null;
        }
    }
}
