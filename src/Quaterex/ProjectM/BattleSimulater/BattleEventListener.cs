using UnityEngine;
using System.Collections.Generic;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;
using Quaterex.ProjectM.BattleSimulater.Skill;
using Quaterex.ProjectM.BattleSimulater.Buf;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs.Magic;
using Quaterex.ProjectM.ClientLogicData.SkillDetail;
using Quaterex.ProjectM.BattleSimulater.Process;
using Quaterex.ProjectM.ClientLogicData.BufDetail;

namespace Quaterex.ProjectM.BattleSimulater
{
    /// <summary>
    /// 战斗事件监听。
    /// </summary>
    public interface IBattleListener
    {
        /// <summary>
        /// Paired with OnBattleEnd. State that a listener sets up for a battle here should be
        /// released there.
        /// </summary>
        void OnBattleStart();

        void OnBattleEnd();

        /// <summary>
        /// Paired with OnFightActorLeave for the same actor, so per-actor state kept by a listener
        /// can be dropped on leave.
        /// </summary>
        void OnFightActorEnter(FightActor actor);

        void OnFightActorLeave(FightActor actor);

        /// <summary>
        /// actor进入一个状态
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="stateId"></param>
        void OnFightActorStateEnter(FightActor actor,  FightActor.StateId stateId);

        /// <summary>
        /// actor离开一个状态
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="stateId"></param>
        void OnFightActorStateLeave(FightActor actor,  FightActor.StateId stateId);

        /// <summary>
        /// 被动技能发动
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="buf"></param>
        void OnFightActorPassiveSkillActive(FightActor actor, FightBuf buf);

		/// <summary>
		/// 释放某个技能
		/// </summary>
		/// <param name="actor"></param>
		/// <param name="skill"></param>
		void OnFightActorSkillCast(FightActor actor, ActiveSkill skill);

		/// <summary>
		/// 一个表现过程启动了
		/// </summary>
		/// <param name="actor"></param>
		/// <param name="process"></param>
		void OnFightActorProcessStart(FightActor actor, ProcessBase process);

		/// <summary>
		/// 一个表现过程结束了
		/// </summary>
		/// <param name="actor"></param>
		/// <param name="process"></param>
		void OnFightActorProcessEnd(FightActor actor, ProcessBase process);

		/// <summary>
		/// 一个表现过程被强行打断了
		/// </summary>
		/// <param name="actor"></param>
		/// <param name="process"></param>
		void OnFightActorProcessCancel(FightActor actor, ProcessBase process);

		/// <summary>
		/// FightActor 命中目标
		/// </summary>
		void OnFightActorOnHit(FightActor srcActor, FightActor destActor, ActiveSkill skill, int damage,bool isCritical);

		/// <summary>
		/// FightActor 受到某个buf的影响导致伤害
		/// </summary>
		void OnFightActorOnHitByBuf(FightBuf buf, int damage);

		/// <summary>
		/// 治疗目标
		/// </summary>
		/// <param name="srcActor"></param>
		/// <param name="destActor"></param>
		/// <param name="skill"></param>
		/// <param name="heal"></param>
		void OnFightActorOnHeal(FightActor srcActor, FightActor destActor, ActiveSkill skill, int heal);

		/// <summary>
		/// 某个buf影响到 FightActor加血
		/// </summary>
		void OnFightActorOnHealByBuf(FightActor destActor, FightBuf buf, int heal);

		/// <summary>
		/// 闪避目标
		/// </summary>
		/// <param name="srcActor"></param>
		/// <param name="source"></param>
		void OnFightActorOnDodge(FightActor srcActor, ProcessSource source);

		/// <summary>
		/// 附加状态buf到fightactor
		/// </summary>
		/// <param name="fightActor"></param>
		/// <param name="skill"></param>
		/// <param name="buf"></param>
		void OnFightActorAttachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf);

		/// <summary>
		/// 状态buf利用自身关联的buf附加状态buf到fightactor
		/// </summary>
		/// <param name="fightActor"></param>
		/// <param name="buf"></param>
		void OnFightActorAttachBufByBuf(FightActor fightActor, FightBuf buf);

		/// <summary>
		/// 卸下状态buf
		/// </summary>
		void OnFightActorDetachBuf(FightActor fightActor, ActiveSkill skill, FightBuf buf);

		/// <summary>
		/// 因为时间到了，移除buf
		/// </summary>
		void OnFightActorDetachBufByTime(FightBuf buf);

		/// <summary>
		/// 准备执行死亡事件
		/// </summary>
		/// <param name="fightActor"></param>
		void OnFightActorDead(FightActor fightActor);

		/// <summary>
		/// 状态buf影响到杀怪导致的技能球变化
		/// </summary>
		void OnBufAddSkillBallOnKill(ProfessionType collor, bool isTake, FightActor fightActor);

    }

    /// <summary>
    /// Adds PVE wave, monster and random-ball callbacks to the base set. An implementer must still
    /// handle every IBattleListener callback.
    /// </summary>
    public interface IPveBattleListener : IBattleListener
    {
        /// <summary>
        /// skillBallRandomRecord holds the ball colors as ProfessionType values, and
        /// skillBallTakeCount says how many of them are taken.
        /// </summary>
        void OnPveTakeSkillBallOnBattleStart(List<ProfessionType> skillBallRandomRecord, int skillBallTakeCount);

        /// <summary>
        /// fightactor进入战场前
        /// </summary>
        void OnPveMonsterPreEnterBattle(int startLine);

		/// <summary>
		/// 进入新的一波怪
		/// 消息 PveFightWaveStartNtf
		/// </summary>
		void OnPveWaveStart(int index, ConfBattleWaveInfo confWaveInfo);

		/// <summary>
		/// 波次结束事件回调
		/// 消息 PveFightWaveEndNtf
		/// </summary>
		void OnPveWaveEnd(int index);

        /// <summary>
        /// 波次开始后的倒计时结束时回调
        /// 消息 PveFightWaveStartDelayEndNtf
        /// </summary>
        void OnPveWaveStartDelayEnd(List<ProfessionType> skillBallRandomRecord, int skillBallTakeCount);

        /// <summary>
        /// PVE中减少技能球数量事件回调
        /// 消息 PveFightBattleResultStatNtf
        /// </summary>
        void OnPveDecreaseTeamSkillBall(ProfessionType professionType, int cost);

        /// <summary>
        /// 随机球活跃事件回调
        /// 消息 PveFightRandomBallActiveNtf
        /// </summary>
        void OnRandomBallStart();

        /// <summary>
        /// 随机球不活跃事件回调
        /// 消息 PveFightRandomBallUnActiveNtf
        /// </summary>
        void OnRandomBallEnd(ProfessionType endColor, bool isFullBallCapacity);

        /// <summary>
        /// 随机球消失事件回调
        /// 消息 PveFightRandomBarrageDisappearNtf
        /// </summary>
        void OnRandomBallDisappear();

        /// <summary>
        /// 随机球切换颜色事件回调
        /// 消息 PveFightRandomBarrageChangeColorNtf
        /// </summary>
        void OnRandomBallChangeColor(ProfessionType newColor);

		/// <summary>
		/// 一波怪中的怪被杀死事件，相关数据会在一波怪结束时通过消息PveFightWaveReward回传
		/// </summary>
		/// <param name="deadActor"></param>
		/// <param name="isBossDrop"></param>
		void OnWaveEndDropItem(MonsterFightActor deadActor, bool isBossDrop);

    }

	/// <summary>
	/// Adds the PVP start and per-actor skill-ball callbacks to the base set.
	/// </summary>
	public interface IPvpBattleListener : IBattleListener
	{
        /// <summary>
        /// 体系对抗模式开始
        /// PvpFightPreLoadOkReq
        /// </summary>
		void OnPvpFightStart();

		/// <summary>
		/// Comes before OnPvpFightActorTakeSkillBall for the same actor, whose taken flag then
		/// reports the result.
		/// </summary>
		void OnPvpFightActorTakeSkillBallPreNtf(FightActor actor);

		void OnPvpFightActorTakeSkillBall(bool taken, FightActor actor);

		/// <summary>
		/// cost is the number of skill balls removed from this actor.
		/// </summary>
		void OnPvpDecreaseSkillBall(FightActor actor, int cost);
	}

	/// <summary>
	/// Inherits IBattleListener both directly and through IPvpBattleListener, so one set of base
	/// methods serves both.
	/// </summary>
	public interface IDemoPvpBattleListener : IBattleListener, IPvpBattleListener
	{
		void OnDemoPvpBattleStartStroyBoard(int stroyBoardId);

		void OnDemoPvpBattleFadeout();
	}

  /// <summary>
  /// Inherits IBattleListener both directly and through IPveBattleListener, so one set of base
  /// methods serves both.
  /// </summary>
  public interface IUserGuidePveBattleListener : IBattleListener, IPveBattleListener 
  {
	  void OnUserGuidePveBattleStartXiaoman(UserGuidePveBattleScriptItem userGuide);
	  void OnUserGuidePveBattleUserGuideStart(UserGuidePveBattleScriptItem userGuide);
	  /// <summary>
	  /// skillBallList replaces the current ball set, and each color is a ProfessionType.
	  /// </summary>
	  void OnUserGuidePveBattleResetSkillBall(List<ProfessionType> skillBallList);
  }

    /// <summary>
    /// Members have no explicit values, so they number from 0 in declaration order. The step
    /// numbers in the comments are not the values: ActorMove2Location is 2 and ActorAttack is 3.
    /// Inserting a member shifts every later value.
    /// </summary>
    public enum PlayerInputCmdType
    {
        /// <summary>
        /// 1. 等待阶段点击按钮减少等待时间。
        /// 参数: 无
        /// </summary>
        WaveStartDelayStop,

        /// <summary>
        /// 2. 玩家点击某一行，让弓箭手移动到对应行。
        /// 参数:
        /// int 行Id
        /// bool 是否回基础行
        /// int 目标FightActorId
        /// float 延迟执行ActiveSkill倒数
        /// Action 移动到位回调
        /// </summary>
        ActorMove2Grid,

        /// <summary>
        /// 2. 玩家点击某一行，让弓箭手移动到对应行。
        /// 参数:
        /// Vector3 目标位置
        /// bool 是否回基础行
        /// int 目标FightActorId
        /// float 延迟执行ActiveSkill倒数
        /// Action 移动到位回调
        /// </summary>
        ActorMove2Location,

        /// <summary>
        /// 3. 玩家点击某个怪，让FightActor向对应怪开启AI攻击。
        /// 参数:
        /// int 选中目标FightActorId
        /// float 延迟执行ActiveSkill倒数
        /// </summary>
        ActorAttack,

        /// <summary>
        /// 4. 选中技能球颜色释放技能。
        /// 参数:
        /// ProfessionType 技能球类型
        /// float 延迟执行ActiveSkill倒数
        /// </summary>
        ActorCastSkill,

        /// <summary>
        /// 5. 角色捡起飞过去的技能
        /// 参数:
        /// int 技能颜色
        /// </summary>
        PickUpFlySkillBall,
        

        /// <summary>
        /// 6.改变战斗自动战斗状态
        /// 参数:
        /// int 技能颜色
        /// </summary>
        ChangeAutoFightState,
    }
}
