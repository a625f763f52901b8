/*
 * An IPveBattleListener that drives a battle simulation from Unity frame time and mirrors it onto
 * a BattleUIController. RunFrame turns elapsed frame time into whole simulation ticks, carrying
 * the remainder to the next frame, then pushes each tracked fighter's position and HP to the
 * controller. The enter and leave callbacks maintain _actors, the list RunFrame walks, and add or
 * remove the matching character on screen. Wave start records in _isBossWave whether the wave is a
 * boss wave, and the delayed wave-start callback reads it to decide whether to color and fly out
 * the skill ball. Callbacks with empty bodies belong to the interface and have no visual effect
 * here.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.BattleSimulater;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Runs a battle by frame time and shows its events on the battle screen: fighters come and
    /// go, their places and HP after each step, a buff's label over its fighter, the waves, and the
    /// boss wave's skill ball, which flies in as the wave starts and out with the ball the wave gives.
    /// </summary>
    public class BattleViewListener : IPveBattleListener
    {
        private readonly BattleUIController _ctrl;
        /// <summary>
        /// Total number of waves, shown beside the current index each time a wave starts.
        /// </summary>
        private readonly int _waveCount;
        /// <summary>
        /// Fighters now on the field, in entry order; RunFrame walks it once per frame to refresh
        /// their views.
        /// </summary>
        private readonly List<FightActor> _actors = new List<FightActor>();
        /// <summary>
        /// Set by OnPveWaveStart and read by OnPveWaveStartDelayEnd, so the delay-end callback acts
        /// on the wave most recently started.
        /// </summary>
        private bool _isBossWave;
        /// <summary>
        /// Milliseconds of frame time not yet spent on a tick, carried across frames so short
        /// frames add up.
        /// </summary>
        private float _stepTime;

        public BattleViewListener(BattleUIController ctrl, int waveCount)
        {
            _ctrl = ctrl;
            _waveCount = waveCount;
        }

        /// <summary>
        /// Runs the battle one step per TickTime ms of this frame's time (until it ends), then
        /// shows its fighters.
        /// </summary>
        public void RunFrame(BattleBase battle)
        {
            _stepTime += Time.deltaTime * 1000f;
            // Example with a TickTime of 50: frames of 16 ms build up 16, 32, 48, then 64, which
            // runs one tick and leaves 14. A long frame runs several ticks in one call, and once
            // the battle ends the time piles up unspent.
            while (_stepTime >= BattleBase.TickTime && !battle.IsEnd)
            {
                _stepTime -= BattleBase.TickTime;
                battle.Tick();
            }
            // Views are refreshed only after all of this frame's ticks, so fighters that entered
            // or left during a tick are already reflected in _actors and the list does not change
            // during this loop.
            foreach (FightActor actor in _actors)
            {
                _ctrl.UpdateCharacter(actor.ActorId, actor.CurrLocation.X, actor.CurrLocation.Y, actor.CurrHP, actor.MaxHP);
            }
        }

        public void OnFightActorEnter(FightActor actor)
        {
            _actors.Add(actor);
            _ctrl.AddCharacter(actor.ActorId, actor.Name);
        }

        public void OnFightActorLeave(FightActor actor)
        {
            // List.Remove drops the first match and does nothing if the fighter was never added.
            _actors.Remove(actor);
            _ctrl.RemoveCharacter(actor.ActorId);
        }

        public void OnFightActorAttachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf)
        {
            _ctrl.ShowBuffEffect(fightActor.ActorId, buf.BufInfo);
        }

        public void OnFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf)
        {
            // A buff attached by another buff shows the same label as one attached by a skill.
            _ctrl.ShowBuffEffect(fightActor.ActorId, buf.BufInfo);
        }

        public void OnPveWaveStart(int index, ConfBattleWaveInfo confWaveInfo)
        {
            _ctrl.SetWave(index, _waveCount);
            // Any nonzero config flag counts as a boss wave; the flag is replaced at every wave
            // start.
            _isBossWave = confWaveInfo.IsBossWave != 0;
            if (_isBossWave)
            {
                _ctrl.BossWaveSkillBall.ResetToBeginning();
            }
        }

        public void OnPveWaveStartDelayEnd(List<ProfessionType> skillBallRandomRecord, int skillBallTakeCount)
        {
            if (_isBossWave)
            {
                // Only the first recorded color is used; with an empty record the ball keeps its
                // color but still flies out.
                if (skillBallRandomRecord.Count > 0)
                {
                    _ctrl.BossWaveSkillBall.ChangeColor(skillBallRandomRecord[0]);
                }
                _ctrl.BossWaveSkillBall.FlyOut();
            }
        }

        public void OnBattleStart() { }
        public void OnBattleEnd() { }
        public void OnFightActorStateEnter(FightActor actor, FightActor.StateId stateId) { }
        public void OnFightActorStateLeave(FightActor actor, FightActor.StateId stateId) { }
        public void OnFightActorPassiveSkillActive(FightActor actor, FightBuf buf) { }
        public void OnFightActorSkillCast(FightActor actor, ActiveSkill skill) { }
        public void OnFightActorProcessStart(FightActor actor, ProcessBase process) { }
        public void OnFightActorProcessEnd(FightActor actor, ProcessBase process) { }
        public void OnFightActorProcessCancel(FightActor actor, ProcessBase process) { }
        public void OnFightActorOnHit(FightActor srcActor, FightActor destActor, ActiveSkill skill, int damage, bool isCritical) { }
        public void OnFightActorOnHitByBuf(FightBuf buf, int damage) { }
        public void OnFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal) { }
        public void OnFightActorOnHealByBuf(FightActor destActor, FightBuf buf, int heal) { }
        public void OnFightActorOnDodge(FightActor srcActor, ProcessSource source) { }
        public void OnFightActorDetachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf) { }
        public void OnFightActorDetachBufByTime(FightBuf buf) { }
        public void OnFightActorDead(FightActor fightActor) { }
        public void OnBufAddSkillBallOnKill(ProfessionType collor, bool isTake, FightActor fightActor) { }
        public void OnPveTakeSkillBallOnBattleStart(List<ProfessionType> skillBallRandomRecord, int skillBallTakeCount) { }
        public void OnPveMonsterPreEnterBattle(int startLine) { }
        public void OnPveWaveEnd(int index) { }
        public void OnPveDecreaseTeamSkillBall(ProfessionType professionType, int cost) { }
        public void OnRandomBallStart() { }
        public void OnRandomBallEnd(ProfessionType endColor, bool isFullBallCapacity) { }
        public void OnRandomBallDisappear() { }
        public void OnRandomBallChangeColor(ProfessionType newColor) { }
        public void OnWaveEndDropItem(MonsterFightActor deadActor, bool isBossDrop) { }
    }
}
