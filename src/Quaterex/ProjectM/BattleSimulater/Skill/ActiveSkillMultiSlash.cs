/*
 * Strikes the stored targets several times within one MultiSlash process. The hit budget comes
 * from config parameter 0 and must be between 1 and 9. OnStart resets the counter and aims the
 * process at the first stored target. Each hit event within the budget damages every stored target
 * and applies buffs. The process's end event is forwarded to the process only once the budget is
 * used up.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    ///
    /// <summary>
    /// MultiSlash Skill
    ///    for target
    /// param 0: hit map count max
    /// cast 0: MultiSlash
    /// e.g. 35004
    /// </summary>
    ///
    public class ActiveSkillMultiSlash : ActiveSkillSlash
    {
        /// <summary>
        /// Valid values are 1 to 9; the constructor rejects anything else.
        /// </summary>
        protected int m_hitCountMax;
        /// <summary>
        /// This is reset to 0 at each start and again when the process end is accepted.
        /// </summary>
        protected int m_hitCountCurr;

        public ActiveSkillMultiSlash(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            m_hitCountMax = m_confActiveSkillInfo.ParamList[0];
            m_hitCountCurr = 0;
            // For example, a parameter of 0 or 10 throws InvalidSkillParamException when the skill
            // is constructed.
            if (m_hitCountMax <= 0 || m_hitCountMax >= 10)
            {
                throw new InvalidSkillParamException("invalid skill param for m_hitCountMax in ActiveSkillMultiSlash", confSkillInfo);
            }
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            // This calls ActiveSkillOnStartImpl rather than base.OnStart, so ActiveSkillSlash's
            // own OnStart is not run here.
            if (!ActiveSkillOnStartImpl(direction, preferTarget))
                return false;
            m_hitCountCurr = 0;
            ProcessMultiSlash p = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.MultiSlash, null) as ProcessMultiSlash;
            // The process aims at the first stored target, or at null when the list is empty.
            p.TargetActor = TargetCtxx.GetTargetsStored().Count == 0 ? null : TargetCtxx.GetTargetsStored()[0];
            p.SetupBeforeStart(m_direction);
            StartProcess(p);
            OnCasttingProcessFirstTriger();
            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            switch (process.ProcessType)
            {
                case FightProcessType.MultiSlash:
                    if (eventType == ProcessEventType.OnHit)
                    {
                        // Hit events beyond the budget are ignored. For example, with a budget of
                        // 3, hits 1 to 3 deal damage and a fourth does nothing.
                        if(m_hitCountCurr < m_hitCountMax)
                        {
                            m_hitCountCurr++;
                            List<FightActor> targetList = TargetCtxx.GetTargetsStored();
                            foreach (FightActor target in targetList)
                            {
                                //计算杀伤力
                                int damage = CalcSkillDamage(target, false);
                                //执行onhit
                                target.OnProcessEventOnHit(m_ownerFightActor, this, damage, false);
                                //执行挂task
                                ExecuteAttachBufAndKnockBackWhenOnHit(target);
                            }
                        }
                    }
                    else if(eventType == ProcessEventType.OnEnd)
                    {
                        // An end event that arrives before the budget is used up is not passed to
                        // process.OnEnd.
                        if (m_hitCountCurr == m_hitCountMax)
                        {
                            m_hitCountCurr = 0;
                            process.OnEnd();
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
