/*
 * Declares the exceptions the battle simulation throws and a static holder for the loader that
 * gives process timing data. Every exception here derives from ProjectMException, so one catch
 * handles them all. Each derived one builds its message with string.Format from the caller's text
 * plus identifying values.
 */
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Skill;

namespace Quaterex.ProjectM
{
    public class ProjectMException : Exception
    {
        public ProjectMException(string message)
            : base(message)
        {
        }
    }
}

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// What every battle shares: the process timing data, set once by GameClient at start.
    /// </summary>
    public static class BattleSimulaterManager
    {
        /// <summary>
        /// No default value, so it reads null until something assigns it.
        /// </summary>
        public static IProcessDataLoader ProcessDataLoader { get; set; }
    }

    public class ProcessDataNotFoundException : ProjectMException
    {
        /// <summary>
        /// With message "Load", name "Human" and type Slash, the text becomes "Load no ProcessData
        /// for Human/Slash".
        /// </summary>
        public ProcessDataNotFoundException(string message, string name, FightProcessType processType)
            : base(string.Format("{0} no ProcessData for {1}/{2}", message, name, processType))
        {
        }
    }

    public class LocalProcessWhenSkillCastEndException : ProjectMException
    {
        /// <summary>
        /// The message reads process.ProcessType and skill.ConfActiveSkillInfo, so a null process,
        /// skill or skill config throws NullReferenceException while the exception is being built.
        /// </summary>
        public LocalProcessWhenSkillCastEndException(string message, ProcessBase process, ActiveSkill skill)
            : base(string.Format("{0} local process {1} started after skill {2} cast end", message, process.ProcessType, skill.ConfActiveSkillInfo.ActiveSkillId))
        {
        }
    }

    public class InvalidSkillParamException : ProjectMException
    {
        public InvalidSkillParamException(string message, ConfActiveSkillInfo confSkillInfo)
            : base(string.Format("{0} skillId={1}", message, confSkillInfo.ActiveSkillId))
        {
        }
    }
}

// Imported by skill files and BattleEventListener; nothing in them is used.
namespace Quaterex.ProjectM.BattleSimulater.BattleEvent
{
}

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs.Magic
{
}

namespace Quaterex.ProjectM.BattleSimulater.Process.ProcessHandler
{
}
