/*
 * Looks up ProcessData by animation name and FightProcessType through one method.
 */
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.BattleSimulater.Process
{
    public interface IProcessDataLoader
    {
        ProcessData GetProcessData(string animationName, FightProcessType processType);
    }
}
