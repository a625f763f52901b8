/*
 * Fight actors backed by a player's card. The base FightActor gets skill ids, base stats,
 * cooldowns, name and collision sizes from these overrides. Each value comes from the card config
 * or its avatar config. The PVP subclass swaps only the AI constant mapping and nests the PVP AI
 * classes.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.BattleSimulater.FightActorNs
{
    /// <summary>
    /// A player's card in a PVE battle. Its stats are the card's initial ones: CardInfo carries no
    /// level, equipment or kongfu yet. Its AI is the one the ConfigableConst of its profession names.
    /// </summary>
    public class CardFightActor : FightActor
    {
        protected CardInfo m_cardInfo;
        private string m_animationName;

        public CardFightActor(ushort actorId, int teamId, BattleBase battle, CardInfo cardInfo)
            : base(actorId, teamId, battle)
        {
            m_cardInfo = cardInfo;
            // Must follow the m_cardInfo assignment, because GetAIConstId reads ProfessionType
            // from the card. GetAIConstId is virtual, so a PvpCardFightActor gets its PVP mapping
            // here.
            m_actorAI = FightActorAIFactory.CreateAI(this, Formula.GetConst(GetAIConstId()));
        }

        protected virtual ConfigableConstId GetAIConstId()
        {
            switch (ProfessionType)
            {
                case ProfessionType.Shooter:
                    return ConfigableConstId.CardFightActorPveAIShooter;
                case ProfessionType.Defender:
                    return ConfigableConstId.CardFightActorPveAIDefender;
                case ProfessionType.Healer:
                    return ConfigableConstId.CardFightActorPveAIHealer;
            }
            // The fallback for every profession not listed above, so any other profession gets the
            // attacker AI.
            return ConfigableConstId.CardFightActorPveAIAttacker;
        }

        public CardInfo CardInfo
        {
            get { return m_cardInfo; }
        }

        public override int GetNormalActiveSkillId()
        {
            return m_cardInfo.ConfCardInfo.NormalActiveSkillId;
        }

        protected override int GetMeleeActiveSkillId4Shooter()
        {
            return m_cardInfo.ConfCardInfo.MeleeActiveSkillId4Shooter;
        }

        protected override int GetActiveSkillId()
        {
            return m_cardInfo.ConfCardInfo.ActiveSkillId;
        }

        protected override List<int> GetActivedPassiveSkillIdList()
        {
            // Converts the passive ids into a new int list.
            return m_cardInfo.ConfCardInfo.PassiveSkillIds.ConvertAll(id => (int)id);
        }

        protected override int CalcPropertiesFromConf(PropertiesId propertiesId)
        {
            switch (propertiesId)
            {
                case PropertiesId.HP:
                    return m_cardInfo.ConfCardInfo.InitPropertiesHP;
                case PropertiesId.Attack:
                    return m_cardInfo.ConfCardInfo.InitPropertiesAttack;
                case PropertiesId.Defend:
                    return m_cardInfo.ConfCardInfo.InitPropertiesDefend;
            }
            // Only HP, Attack and Defend have card values; every other property starts at 0.
            return 0;
        }

        protected override int CalcNormalAttackCD()
        {
            // Passes 0 as the second argument, and the cooldown follows the actor's current
            // AttackSpeedMulti property.
            return Formula.CalcNormalAttackCD(Formula.GetConst(ConfigableConstId.InitNormalAttackCD), 0, GetPropertiesById(PropertiesId.AttackSpeedMulti));
        }

        protected override int CalcNormalHealCD()
        {
            return Formula.CalcNormalHealCD(Formula.GetConst(ConfigableConstId.InitNormalHealCD), 0, GetPropertiesById(PropertiesId.AttackSpeedMulti));
        }

        public override string Name
        {
            get { return m_cardInfo.ConfCardInfo.CharacterName; }
        }

        public override ProfessionType ProfessionType
        {
            get { return m_cardInfo.ConfCardInfo.ProfessionType; }
        }

        public override string AnimationName
        {
            get
            {
                // The result is cached. If no animation config is found, the cache stays null and
                // the lookup repeats on every read.
                if (m_animationName == null)
                {
                    ConfCommonAnimationInfo conf = LogicDataHelper.ConfigDataLoader.GetCommonAnimationInfo(m_cardInfo.ConfAvatarInfo.CommonAnimationId);
                    m_animationName = conf == null ? null : conf.CommonAnimationName;
                }
                return m_animationName;
            }
        }

        public override int CollisionRadius
        {
            get { return m_cardInfo.ConfAvatarInfo.CollisionRadius; }
        }

        /// <summary>
        /// Comes from SelectedCollisionRadius in the avatar config, not from CollisionRadius.
        /// </summary>
        public override int SelectCollisionRadius
        {
            get { return m_cardInfo.ConfAvatarInfo.SelectedCollisionRadius; }
        }
    }

    /// <summary>
    /// A card in a PVP battle, always on its AI: the PVP AI of its profession.
    /// </summary>
    public class PvpCardFightActor : CardFightActor
    {
        public PvpCardFightActor(ushort actorId, int teamId, BattleBase battle, CardInfo cardInfo)
            : base(actorId, teamId, battle, cardInfo)
        {
        }

        /// <summary>
        /// Same shape as the PVE mapping but with PVP constants. Professions not listed fall to the
        /// PVP attacker.
        /// </summary>
        protected override ConfigableConstId GetAIConstId()
        {
            switch (ProfessionType)
            {
                case ProfessionType.Shooter:
                    return ConfigableConstId.CardFightActorPvpAIShooter;
                case ProfessionType.Defender:
                    return ConfigableConstId.CardFightActorPvpAIDefender;
                case ProfessionType.Healer:
                    return ConfigableConstId.CardFightActorPvpAIHealer;
            }
            return ConfigableConstId.CardFightActorPvpAIAttacker;
        }

        /// <summary>
        /// Goes for the nearest enemy wherever it is.
        /// </summary>
        internal class PvpFightActorAICardAttacker : FightActorAIBase
        {
            public PvpFightActorAICardAttacker(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }

            protected override Vector2D? GetMoveDest()
            {
                // Radius 0 removes the limit around the base place, so the AI chases the nearest
                // enemy in the grids, or returns to base when there is none.
                return GetGuardDest(0);
            }
        }

        /// <summary>
        /// Holds its place and meets the enemies that come within the guard radius, as a PVE
        /// melee card does.
        /// </summary>
        internal class PvpFightActorAICardDefender : FightActorAICardDefault
        {
            public PvpFightActorAICardDefender(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }
        }

        /// <summary>
        /// Adds nothing to the PVE shooter AI.
        /// </summary>
        internal class PvpFightActorAICardShooter : FightActorAICardShooter
        {
            public PvpFightActorAICardShooter(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }
        }

        /// <summary>
        /// Adds nothing to the PVE healer AI.
        /// </summary>
        internal class PvpFightActorAICardHealer : FightActorAICardHealer
        {
            public PvpFightActorAICardHealer(FightActor owner, ConfAIInfo confAIInfo)
                : base(owner, confAIInfo)
            {
            }
        }
    }
}
