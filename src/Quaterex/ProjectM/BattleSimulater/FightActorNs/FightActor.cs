/*
 * Builds battle actors and their AI. FightActorFactory picks the card actor class from the
 * battle's runtime type, and builds monster actors from monster and wave config; both call
 * OnCreate right after construction. The MonsterFightActor constructor resolves avatar and growth
 * config, then asks FightActorAIFactory for an AI chosen by the AIType of the resolved AI config.
 * The monster class then supplies skill ids, level-scaled base properties, attack and heal
 * cooldowns, and avatar-based animation and collision data.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
	static class FightActorAIFactory
	{
		/// <summary>
		/// Throws InvalidConfIdException when no AI config exists for the id, but returns null for
		/// any AIType not listed in the switch, so a caller can receive no AI without an exception.
		/// </summary>
		internal static FightActor.FightActorAIBase CreateAI(FightActor actor, int aiId)
		{	
			ConfAIInfo confAIInfo = LogicDataHelper.ConfigDataLoader.GetAIInfo(aiId);
			if(confAIInfo == null)
			{
				throw new InvalidConfIdException("invalid aiId", aiId);
			}
			
			switch(confAIInfo.AIType)
			{
			case FightActorAIType.MonsterForward:
				return new FightActor.FightActorAIMonserForward(actor, confAIInfo);
			case FightActorAIType.MonsterShooter:
				return new FightActor.FightActorAIMonserShooter(actor, confAIInfo);
			case FightActorAIType.MonsterHealer:
				return new FightActor.FightActorAIMonserHealer(actor, confAIInfo);
			case FightActorAIType.CardDefault:
				return new FightActor.FightActorAICardDefault(actor, confAIInfo);
			case FightActorAIType.CardShooter:
				return new FightActor.FightActorAICardShooter(actor, confAIInfo);
			case FightActorAIType.CardHealer:
				return new FightActor.FightActorAICardHealer(actor, confAIInfo);
			case FightActorAIType.PvpCardAttacker:
				// The Pvp AI classes are nested in PvpCardFightActor, yet they receive the same
				// FightActor reference as the others.
				return new PvpCardFightActor.PvpFightActorAICardAttacker(actor, confAIInfo);
			case FightActorAIType.PvpCardDefender:
				return new PvpCardFightActor.PvpFightActorAICardDefender(actor, confAIInfo);
			case FightActorAIType.PvpCardHealer:
				return new PvpCardFightActor.PvpFightActorAICardHealer(actor, confAIInfo);
			case FightActorAIType.PvpCardShooter:
				return new PvpCardFightActor.PvpFightActorAICardShooter(actor, confAIInfo);			
			}
			return null;
		}
	}
	
	public static class FightActorFactory
	{
		/// <summary>
		/// Returns null, creating nothing, when the battle is neither a PveBattle nor a PvpBattle
		/// (or a subclass of either). OnCreate is called only after the constructor has returned.
		/// </summary>
		public static CardFightActor CreateCardFightActor(ushort actorId, int teamId, BattleBase battle, CardInfo cardInfo)
		{		
			// The exact-type test plus IsSubclassOf together match PveBattle and any class derived
			// from it.
			if( battle.GetType() == typeof(PveBattle) || battle.GetType().IsSubclassOf(typeof(PveBattle)) )
			{
				CardFightActor cardActor = new CardFightActor(actorId, teamId, battle, cardInfo);
				cardActor.OnCreate();
				return cardActor;
			}
			else if ( battle.GetType() == typeof(PvpBattle) || battle.GetType().IsSubclassOf(typeof(PvpBattle)) )
			{
				CardFightActor cardActor = new PvpCardFightActor(actorId, teamId, battle, cardInfo);
				cardActor.OnCreate();
				return cardActor;
			}
			return null;
		}
		
		public static MonsterFightActor CreateMonsterFightActor(ushort actorId, int teamId, BattleBase battle,
			ConfMonsterInfo confMonsterInfo, ConfBattleWaveMonsterInfo confWaveMonsterInfo, int level)
		{
			// A nonzero IsBoss config value becomes true, and the wave entry's SpecialAIId is
			// passed through so it can override the monster's default AI.
			MonsterFightActor actor = new MonsterFightActor(actorId, teamId, battle, confMonsterInfo,
				level, confWaveMonsterInfo.StartLine, confWaveMonsterInfo.WaveMonsterInfoId, confWaveMonsterInfo.IsBoss != 0, confWaveMonsterInfo.SpecialAIId);
			actor.OnCreate();
			return actor;
		}
		
	}
	
	public class MonsterFightActor : FightActor
	{
		/// <summary>
		/// Filled lazily by AnimationName and stays null until a common animation config is found.
		/// </summary>
		string m_animationName;
		ConfMonsterInfo m_confMonsterInfo;
		ConfAvatarInfo m_confAvatarInfo;
		/// <summary>
		/// May be null, in which case CalcPropertiesFromConf applies no level growth.
		/// </summary>
		ConfPropertiesGrowsTemplate m_confPropertiesGrowsTemplate;
		int m_level;
		
		int m_monsterWaveId;
		bool m_isBoss;
		
		public MonsterFightActor(ushort actorId, int teamId, BattleBase battle, 
			ConfMonsterInfo confMonsterInfo, int level, int startLine, int monsterWaveId, bool isBoss, int? SpecialAIId = null) : base(actorId, teamId, battle)
		{
			m_confMonsterInfo = confMonsterInfo;
			// A missing avatar config throws, while a missing growth template is accepted and left
			// null.
			m_confAvatarInfo = LogicDataHelper.ConfigDataLoader.GetAvatarInfo(m_confMonsterInfo.AvatarInfoId);
			if(m_confAvatarInfo == null)
			{
				throw new InvalidConfIdException( "Invalid AvatarInfoId", m_confMonsterInfo.AvatarInfoId);
			}
			m_confPropertiesGrowsTemplate = LogicDataHelper.ConfigDataLoader.GetPropertiesGrowsTemplate(m_confMonsterInfo.PropertiesGrowsTemplateId);
			m_level = level;
			
			
			m_monsterWaveId = monsterWaveId;
			m_isBoss = isBoss;
			
			// Uses SpecialAIId unless it is null or equals ConstDefine.AiInfoIdInvalid, otherwise
			// the monster's DefaultAIId. The AI is created after every field has been assigned.
			m_actorAI = FightActorAIFactory.CreateAI(this, ( (SpecialAIId == null || SpecialAIId.Value == ConstDefine.AiInfoIdInvalid) ? confMonsterInfo.DefaultAIId : SpecialAIId.Value) );
		}
		
		public override int GetNormalActiveSkillId()
		{
			return m_confMonsterInfo.NormalActiveSkillId;
		}
		
		protected override int GetMeleeActiveSkillId4Shooter()
		{
			return m_confMonsterInfo.MeleeActiveSkillId4Shooter;
		}
		
		protected override int GetActiveSkillId()
		{
			return m_confMonsterInfo.ActiveSkillId;
		}
		protected override List<int> GetActivedPassiveSkillIdList()
		{
			return m_confMonsterInfo.PassiveSkillIds;
		}
		
		protected override int CalcPropertiesFromConf(PropertiesId propertiesId)
		{
			switch(propertiesId)
			{
			// Example: InitPropertiesHP 100, PropertiesHPGrows 10, InitLevel 1 and level 5 give
			// 100 + 10 * 4 = 140. At or below InitLevel the base value is returned unchanged,
			// never reduced.
			case PropertiesId.HP:
			{
				int hp = m_confMonsterInfo.InitPropertiesHP;
				if(m_confPropertiesGrowsTemplate != null && m_confMonsterInfo.InitLevel < m_level)
				{
					hp += m_confPropertiesGrowsTemplate.PropertiesHPGrows * (m_level - m_confMonsterInfo.InitLevel);	
				}
				return hp;
			}
			case PropertiesId.Attack:
			{
				int attack = m_confMonsterInfo.InitPropertiesAttack;
				if(m_confPropertiesGrowsTemplate != null && m_confMonsterInfo.InitLevel < m_level)
				{
					attack += m_confPropertiesGrowsTemplate.PropertiesAttackGrows * (m_level - m_confMonsterInfo.InitLevel);	
				}
				return attack;		
			}
			case PropertiesId.Defend:
			{
				int defend = m_confMonsterInfo.InitPropertiesDefend;
				if(m_confPropertiesGrowsTemplate != null && m_confMonsterInfo.InitLevel < m_level)
				{
					defend += m_confPropertiesGrowsTemplate.PropertiesDefendGrows * (m_level - m_confMonsterInfo.InitLevel);	
				}
				return defend;				
			}
			// These properties come straight from config and do not scale with level.
			case PropertiesId.CriticalRate:
				return m_confMonsterInfo.InitPropertiesCriticalRate;
			case PropertiesId.MoveSpeedMultiInit:
				return m_confMonsterInfo.InitPropertiesMoveSpeedMulti;	
			case PropertiesId.MoveAnimationSpeedMultiInit:
				return m_confMonsterInfo.InitPropertiesMoveAnimationSpeed;
			case PropertiesId.RangeDamageRecvMulti:
				return m_confMonsterInfo.InitPropertiesRangeDamageReduce;	
			}
			
			// Any other property id gets 0 from config.
			return 0;
		}
		
		protected override int CalcNormalAttackCD()
		{
			// Combines the global base cooldown from the configurable constants with the monster's
			// initial speed multiplier and its current AttackSpeedMulti property.
			int initNormalAtackCD = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.InitNormalAttackCD).Value;
			int initAtackSpeedMulti = m_confMonsterInfo.InitAttackSpeedMulti;
			int atackSpeedMulti = GetPropertiesById(PropertiesId.AttackSpeedMulti);
			
			return Formula.CalcNormalAttackCD(initNormalAtackCD, initAtackSpeedMulti, atackSpeedMulti);
		}
		protected override int CalcNormalHealCD()
		{
			int initNormalHealCD = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.InitNormalHealCD).Value;
			int initHealSpeedMulti = m_confMonsterInfo.InitHealSpeedMulti;
			// The heal cooldown is also driven by the AttackSpeedMulti property.
			int atackSpeedMulti = GetPropertiesById(PropertiesId.AttackSpeedMulti);
			
			return Formula.CalcNormalHealCD(initNormalHealCD, initHealSpeedMulti, atackSpeedMulti);
		}
		
		/// <summary>
		/// True only when this actor is the sole entry in its team list and the battle is a
		/// PveBattle that has sent all its wave monsters. In any other battle type it is always
		/// false.
		/// </summary>
		public bool IsLastStand()
		{
			List<FightActor> teamList = m_battle.GetTeamActorList(TeamId);
			
			if(teamList.Count == 1 && teamList[0].ActorId == ActorId)
			{
				PveBattle pveBattle = m_battle as PveBattle;
				if(pveBattle!=null && pveBattle.IsWaveMonsterAllSent())
				{
					return true;
				}
			}
			return false;
		}
		
		public override string Name
		{
			get
			{
				// Reads through the ConfMonsterInfo property, which returns m_confMonsterInfo.
				return ConfMonsterInfo.MonsterName;
			}
		}
		
		public override ProfessionType ProfessionType
		{
			get
			{
				return m_confMonsterInfo.ProfessionType;
			}
		}
				
		public override string AnimationName
		{
			get
			{
				// If the lookup finds nothing, the field stays null and the lookup is repeated on
				// every access.
				if(m_animationName == null)
				{
					ConfCommonAnimationInfo confCommonAnimationInfo = LogicDataHelper.ConfigDataLoader.GetCommonAnimationInfo(m_confAvatarInfo.CommonAnimationId);
					if(confCommonAnimationInfo != null)
					{
						m_animationName = confCommonAnimationInfo.CommonAnimationName;
					}
				}
				return m_animationName;
			}
		}
		
		public override int CollisionRadius
		{
			get
			{
				// Both collision radii come from the avatar config, not from the monster config.
				return m_confAvatarInfo.CollisionRadius;
			}
		}
		
		public override int SelectCollisionRadius
		{
			get
			{
				return m_confAvatarInfo.SelectedCollisionRadius;
			}
		}
		
		public ConfMonsterInfo ConfMonsterInfo
		{
			get
			{
				return m_confMonsterInfo;
			}
		}
				
		public int MonsterWaveId
		{
			get
			{
				return m_monsterWaveId;
			}
		}
		
		public bool IsBoss
		{
			get
			{
				return m_isBoss;
			}
		}
		
		
	}
}
