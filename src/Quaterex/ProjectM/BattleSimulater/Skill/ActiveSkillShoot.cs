/*
 * Handles both normal and active shooting. OnStart turns the owner toward the first stored target
 * and decides on a critical hit, which only normal shots can get. It then starts either the
 * configured casting process or a ShootCritical process. On that process's first hit, it launches
 * a global FlyObject process that carries a snapshot of the owner's attack properties and a cap on
 * how many actors it may hit. Each actor the projectile reports is checked for visibility and for
 * a hit. It then takes damage, scaled further if a penetrate-shoot buff is present, or it dodges.
 * On critical shots, the on-crit buffs are added before the normal buffs.
 */
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.Buf;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    ///
    /// <summary>
    /// common normal shoot skill and active shoot skill
    /// including miss, deffend shield, critical...
    /// cast 0: shoot  (2 cast if critical: 0: shoot critical, 1: shoot critical in the air)
    /// e.g. 35005 11010
    /// </summary>
    ///
    internal class ActiveSkillShoot : ActiveSkill
    {
        /// <summary>
        /// This is decided at each start. It picks the starting process, is passed to the
        /// projectile and the on-hit event, and switches on the extra critical buff attach.
        /// </summary>
        protected bool m_isCritical;
        /// <summary>
        /// A configured TargetCountMax of 0 or below means unlimited. For example, 0 becomes
        /// int.MaxValue and 3 stays 3.
        /// </summary>
        protected int m_activeSkillHitCountMax;

        public ActiveSkillShoot(ConfActiveSkillInfo confSkillInfo, FightActor ownerFightActor, BattleBase battle)
            : base(confSkillInfo, ownerFightActor, battle, 0)
        {
            m_activeSkillHitCountMax = ConfActiveSkillInfo.TargetCountMax > 0 ? ConfActiveSkillInfo.TargetCountMax : int.MaxValue;
        }
        public override bool OnStart(int direction, FightActor preferTarget = null)
        {
            if (!base.OnStart(direction, preferTarget))
                return false;
            FightActor target = TargetCtxx.GetTargetsStored().Count == 0 ? null : TargetCtxx.GetTargetsStored()[0];
            if(target != null)
            {
                // With no stored target, the direction passed to OnStart is kept.
                m_direction = Vector2D.DirectionOfX(m_ownerFightActor.CurrLocation, target.CurrLocation);
            }
            // Active skills never crit; normal shots roll against the target, which may be null.
            m_isCritical = IsActiveSkill() ? false : CalcIsCritical(target);
            if (!m_isCritical)
            {
                var p = CreateCastingProcess();
                p.SetupBeforeStart(m_direction);
                StartProcess(p);
            }
            else
            {
                var p = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.ShootCritical, null) as ProcessShootCritical;
                p.SetupBeforeStart(m_direction);
                StartProcess(p);
            }
            return true;
        }

        /// <summary>
        /// Local processes are always cancelled. Processes in m_globalProcessList are cancelled
        /// only for active skills, so for a normal shot they keep running after the cancel.
        /// </summary>
        public override void OnCancel()
        {
            foreach(var p in m_processList)
            {
                p.OnCancel();
            }
            m_processList.Clear();
            if (IsActiveSkill())
            {
                foreach (var p in m_globalProcessList)
                {
                    p.OnCancel();
                }
                m_globalProcessList.Clear();
            }
            OnSkillEnd();
        }

        protected override void OnProcessEvent(ProcessBase process, ProcessEventType eventType, int index)
        {
            switch (eventType)
            {
                case ProcessEventType.OnHit:
                    if(process.ProcessType == GetCastingProcessType() || process.ProcessType == FightProcessType.ShootCritical)
                    {
                        // Only index 0 launches a projectile, so each cast fires one projectile
                        // even if the starting process reports more hit events.
                        if(index == 0)
                        {
                            OnCasttingProcessFirstTriger();
                            // create fly
                            var p = ProcessFactory.CreateProcess(m_ownerFightActor, this, FightProcessType.FlyObject, null) as ProcessFlyObject;
                            p.SetGlobal();
                            var penetrateShootBuf = m_ownerFightActor.GetFirstBufByBufType(BufTemplateType.PenetrateShoot) as FightBufPenetrateShoot;
                            int targetMaxCanBeHit;
                            // A normal shot with a penetrate-shoot buff may hit without limit, an
                            // active shot uses the configured cap, and a plain normal shot hits 1
                            // actor. An active shot still passes the buff along, and it scales
                            // damage below.
                            if(penetrateShootBuf != null && !IsActiveSkill())
                            {
                                targetMaxCanBeHit = int.MaxValue;
                            }
                            else if (IsActiveSkill())
                            {
                                targetMaxCanBeHit = m_activeSkillHitCountMax;
                            }
                            else
                            {
                                targetMaxCanBeHit = 1;
                            }
                            
                            //计算properies，为提升效率，自定义参数，避免传递整个ownerfightactor
                            int hitAdd = m_ownerFightActor.GetPropertiesById(PropertiesId.HitAdd);
                            int finalAttack = m_ownerFightActor.CalcAttackFinal();
                            int damageAdd = m_ownerFightActor.GetPropertiesById(PropertiesId.DamageAdd);
                            int damageMulti = m_ownerFightActor.GetPropertiesById(PropertiesId.DamageMulti);
                            int damageMultiOnActiveSkill = m_ownerFightActor.GetPropertiesById(PropertiesId.DamageMultiOnActiveSkill);
                            int damageMultiCritical = m_ownerFightActor.GetPropertiesById(PropertiesId.CriticalDamageMulti);
                            p.SetupBeforeStart(m_direction, hitAdd, finalAttack, damageAdd, damageMulti, damageMultiOnActiveSkill, damageMultiCritical,
                                m_isCritical, targetMaxCanBeHit, penetrateShootBuf, m_confActiveSkillInfo.FlyObjectId, IsActiveSkill());
                            StartProcess(p);
                        }
                    }
                    else if(process.ProcessType == FightProcessType.FlyObject)
                    {
                        //格挡，闪避等判定
                        ProcessFlyObject pFly = process as ProcessFlyObject;

                        // Hit events that carry no actor are ignored.
                        if(pFly.OnHitFightActor != null)
                        {
                            // Normal shots pass over actors that are not visible: there is no
                            // damage and no dodge event. Active shots hit them anyway.
                            if (!IsActiveSkill() && !pFly.OnHitFightActor.IsVisible())//对方visible还需要判断是否隐身……技能无视隐身
                            {
                                return;
                            }
                            // Active shots always connect; normal shots roll the projectile's hit
                            // check and otherwise trigger the dodge branch.
                            if (IsActiveSkill() || pFly.CalcIsHit(pFly.OnHitFightActor))
                            {
                                int pyhsicDamage = pFly.CalcPhysicDamage(m_confActiveSkillInfo, pFly.OnHitFightActor, pFly.IsCritical);
                                //for penetrateshoot buf
                                if (pFly.PenetrateShootBuf != null)
                                {
                                    // The multiplier is in ten-thousandths and is chosen by the
                                    // hit index. For example, 500 damage with 8000 gives 500 *
                                    // 8000 / 10000 = 400, and integer division truncates any
                                    // fraction.
                                    pyhsicDamage = pyhsicDamage * pFly.PenetrateShootBuf.GetDamageMultiByOnHitCount(index) / 10000;
                                }
                                pFly.OnHitFightActor.OnProcessEventOnHit(m_ownerFightActor, this, pyhsicDamage, m_isCritical);
                                //触发buf
                                ExecuteAttachBufAndKnockBackWhenOnHit(pFly.OnHitFightActor);
                            }
                            else
                            {
                                //触发miss
                                pFly.OnHitFightActor.OnProcessEventOnDodge(m_ownerFightActor, this);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On a critical shot, the on-crit buffs are attached first, then the regular buffs and
        /// knock-back.
        /// </summary>
        protected override void ExecuteAttachBufAndKnockBackWhenOnHit(FightActor destActor)
        {
            if (m_isCritical)
            {
                ExecuteFightBufAttachBuf2TargetOnCritcalAttack(destActor);
            }
            base.ExecuteAttachBufAndKnockBackWhenOnHit(destActor);
        }

        /// <summary>
        /// If the configured casting type is not in the list, the skill casts with Shoot.
        /// </summary>
        protected override FightProcessType GetCastingProcessType()
        {
            FightProcessType processType = FightProcessType.Shoot;
            switch (m_confActiveSkillInfo.CastingProcessType)
            {
                case FightProcessType.Slash:
                case FightProcessType.SlashCritical:
                case FightProcessType.MultiSlash:
                case FightProcessType.Shoot:
                case FightProcessType.ShootCritical:
                case FightProcessType.CastMagic:
                case FightProcessType.Heal:
                case FightProcessType.PowerMeleeAttack:
                case FightProcessType.PowerRangeAttack:
                    processType = m_confActiveSkillInfo.CastingProcessType;
                    break;
                default:
                    break;
            }
            return processType;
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
