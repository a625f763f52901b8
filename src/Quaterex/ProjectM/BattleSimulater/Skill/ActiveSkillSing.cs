/*
 * Implements a channelled (sung) skill that keeps one configured buf on its targets while the sing
 * lasts. The constructor validates the configured buf and throws if it is missing, has a non-zero
 * BufLifeTime or does not replace same bufs. OnStart runs the base start, starts a Sing process
 * with the configured sing time, and fires the first-trigger hook at once. Each Sing OnHit event
 * recalculates the targets and attaches the buf to those that lack it. OnSkillEnd recalculates the
 * targets again and asks each one to detach the buf before the base end logic runs.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.BattleEvent;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Buf;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    class ActiveSkillSing : ActiveSkill
    {
        /// <summary>
        /// Sing duration taken from ParamList[0] and handed to the Sing process in OnStart; the
        /// config must supply at least one parameter or the constructor fails when it indexes the
        /// list.
        /// </summary>
        protected int m_singTime;
        public ActiveSkillSing(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            // The buf is checked here, before any state is set, so a misconfigured skill fails at
            // construction rather than during a battle.
            ConfBufInfo buf = LogicDataHelper.ConfigDataLoader.GetBufInfo(confSkillInfo.BufId);
            if (buf == null)
            {
                throw new ProjectMException(string.Format("Construct new ActiveSkillSing failed! skillId={0}, reason: buff == null", confSkillInfo.ActiveSkillId.ToString()));
            }
            if (buf.BufLifeTime != 0)
            {
                throw new ProjectMException(string.Format("Construct new ActiveSkillSing failed! skillId={0}, reason: buff.BufLifeTime != 0", confSkillInfo.ActiveSkillId.ToString()));
            }
            if (!buf.IsReplaceSameBuf)
            {
                throw new ProjectMException(string.Format("Construct new ActiveSkillSing failed! skillId={0}, reason: buff.IsReplaceSameBuf == false", confSkillInfo.ActiveSkillId.ToString()));
            }

            m_singTime = m_confActiveSkillInfo.ParamList[0];
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
            {
                return false;
            }

            // The result is cast with as, so it is null if the factory does not return a
            // ProcessSing for FightProcessType.Sing.
            ProcessSing process = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.Sing, null) as ProcessSing;
            process.SetupBeforeStart(m_direction, m_singTime);
            StartProcess(process);
            // The first-trigger hook fires as soon as the sing starts, whereas the slash skills
            // fire it on their first OnHit.
            OnCasttingProcessFirstTriger();
            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            if (process.ProcessType == FightProcessType.Sing && eventType == ProcessEventType.OnHit)
            {
                // sing的onhit事件时，给所有施法目标挂载Buf

                // 这边征集目标的时候，切记需要重新征集，因为施法前的目标，到施法中一般已经发生变化
                TargetCtxx.RecalcTargets();
                List<FightActor> targets = TargetCtxx.GetTargetsStored();
                foreach (FightActor target in targets)
                {
                    // Checking for an existing buf with this id means repeated OnHit events during
                    // one sing do not attach a second copy to the same target.
                    FightBuf buf = target.GetFirstBufByBufId(m_confActiveSkillInfo.BufId);
                    if (buf == null)
                    {
                        target.OnProcessEventOnAttachBuf(m_ownerFightActor, this, m_confActiveSkillInfo.BufId);
                    }
                }
            }
        }

        protected override void OnSkillEnd()
        {
            // Returning early when the skill has already ended keeps the detach pass from running
            // twice.
            if (IsSkillEnd)
            {
                return;
            }

            // 这边征集目标的时候，切记需要重新征集，因为施法前的目标到施法中已经发生变化
            TargetCtxx.RecalcTargets();
            List<FightActor> targets = TargetCtxx.GetTargetsStored();
            foreach (FightActor target in targets)
            {
                // Only targets in the freshly recalculated set get the detach call.
                target.OnProcessEventOnTryDetachBuf(m_ownerFightActor, this, m_confActiveSkillInfo.BufId);
            }

            base.OnSkillEnd();
        }
    }
}
