/*
 * Makes the owner charge forward. OnStart builds a Charge process from the target context's
 * maximum target count, its radius and the configured distance, starts it, and fires the
 * first-trigger hook immediately. Each hit event from that process names the actor it touched.
 * That actor gets the skill damage, the on-hit event, and the buffs and knock-back. Victims come
 * from the charge process itself rather than from the stored target list, and NeedCalcTargetCtx
 * reports false.
 */
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    ///
    /// <summary>
    /// Charge skill
    ///    for target and around t (t = targetcountmax skeet nearer to target) actors with radius = range
    ///param 0: charge distance
    ///casting 0: slash
    /// e.g. 35009 
    /// </summary>
    ///
    public class ActiveSkillCharge : ActiveSkill
    {
        /// <summary>
        /// This is config parameter 0; a skill config with an empty ParamList throws while the
        /// skill is being constructed.
        /// </summary>
        protected int m_chargeDistance;
        /// <summary>
        /// It is read once per construction from the global ChargeSpeed configurable constant.
        /// </summary>
        protected int m_chargeSpeed;

        public ActiveSkillCharge(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            m_chargeDistance = m_confActiveSkillInfo.ParamList[0];
            m_chargeSpeed = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.ChargeSpeed).Value;
        }

        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
                return false;
            // The 'as' cast yields null if the factory returns some other process type for Charge.
            ProcessCharge p = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.Charge, null) as ProcessCharge;
            int targetMax = m_targetCtx.TargetCountMax;
            int radius = m_targetCtx.GetRadius();
            // This is the same config value that the constructor stored in m_chargeDistance.
            int distance = m_confActiveSkillInfo.ParamList[0];
            p.SetupBeforeStart(m_direction, targetMax, radius, distance);
            StartProcess(p);
            // The first-trigger hook runs as soon as the charge starts, not on the first hit as in
            // the cast-based skills.
            OnCasttingProcessFirstTriger();
            return true;
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            switch (process.ProcessType)
            {
                case FightProcessType.Charge:
                    // Hit events are not filtered by index, so every hit the charge reports does
                    // damage and applies buffs.
                    if (eventType == ProcessEventType.OnHit)
                    {
                        ProcessCharge chargeProcess = process as ProcessCharge;
                        FightActor onHittedActor = chargeProcess.OnHitFightActor;
                        //计算杀伤力
                        int damage = CalcSkillDamage(onHittedActor, false);
                        //执行onhit
                        onHittedActor.OnProcessEventOnHit(m_ownerFightActor, this, damage, false);
                        //执行挂task
                        ExecuteAttachBufAndKnockBackWhenOnHit(chargeProcess.OnHitFightActor);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returning false tells the base class that this skill does not need its target context
        /// calculated.
        /// </summary>
        protected override bool NeedCalcTargetCtx()
        {
            return false;
        }
    }
}
