/*
 * Buff variants whose property bonus depends on a condition or scales with a count, plus buffs
 * that grant skill balls or carry a heal percentage. Conditional buffs set funTestPropertiesCond
 * in their constructor. The lambda reads the owner only when it is tested, so the owner does not
 * have to exist at construction. Counting buffs override GetPropertiesById, multiply the base
 * value and report stable = false. Event counters are subscribed in OnActive and unsubscribed in
 * OnDetach, so counting covers only the time the buff is active. Target-based buffs return 0 from
 * the plain lookup and give their bonus only through GetPropertiesByIdWithTarget.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Buf
{
    /// <summary>
    /// Properties while the owner has killed since the buff came (no parameter).
    /// </summary>
    internal class FightBufPropertiesModifyByKill : FightBufPropertiesModify
    {
        /// <summary>
        /// Kill count captured at activation. With 3 kills then, the bonus starts at the fourth
        /// kill.
        /// </summary>
        private int m_originKillCount;

        public FightBufPropertiesModifyByKill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            funTestPropertiesCond = () => m_ownerFightActor.KillCount > m_originKillCount;
        }

        internal override void OnActive()
        {
            // Until this runs the field is 0, so any kill made before activation would already
            // satisfy the condition.
            m_originKillCount = m_ownerFightActor.KillCount;
        }
    }

    /// <summary>
    /// Properties times the owner's kills, at most ParamList[0] kills when that is given (plain:
    /// the table shows no shape).
    /// </summary>
    internal class FightBufPropertiesModifyByKillCount : FightBufPropertiesModify
    {
        public FightBufPropertiesModifyByKillCount(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            int count = m_ownerFightActor.KillCount;
            // The cap applies only when ParamList has an entry. With cap 5 and 8 kills, count
            // becomes 5, so a base of 20 gives 100. Zero kills give 0.
            if (m_confBufInfo.ParamList.Count > 0 && count > m_confBufInfo.ParamList[0])
            {
                count = m_confBufInfo.ParamList[0];
            }
            int value = base.GetPropertiesById(propertiesId, out stable) * count;
            // Set after the base call, because that call also writes stable. The product changes
            // with every kill, so it is always reported unstable.
            stable = false;
            return value;
        }
    }

    /// <summary>
    /// Properties times the waves started since the buff came (plain: the table shows no shape).
    /// </summary>
    internal class FightBufPropertiesModifyByWaveCount : FightBufPropertiesModify
    {
        /// <summary>
        /// Starts at 0 and is never reset, so the bonus is zero until the first wave start after
        /// activation.
        /// </summary>
        private int m_waveCount;

        public FightBufPropertiesModifyByWaveCount(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        internal override void OnActive()
        {
            m_ownerFightActor.EventOnWaveStart += OnWaveStart;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnWaveStart -= OnWaveStart;
        }

        private void OnWaveStart()
        {
            m_waveCount++;
        }

        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            // A base of 10 after three wave starts gives 30.
            int value = base.GetPropertiesById(propertiesId, out stable) * m_waveCount;
            stable = false;
            return value;
        }
    }

    /// <summary>
    /// Properties until the owner has been hit ParamList[0] times.
    /// </summary>
    internal class FightBufPropertiesModifyUntilOnHitCount : FightBufPropertiesModify
    {
        private int m_onHitCount;

        public FightBufPropertiesModifyUntilOnHitCount(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // ParamList[0] is read each time the condition is tested. With 3, the bonus holds
            // through the first two hits and lapses once the third hit is counted.
            funTestPropertiesCond = () => m_onHitCount < m_confBufInfo.ParamList[0];
        }

        internal override void OnActive()
        {
            m_ownerFightActor.EventOnBeHit += OnBeHit;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnBeHit -= OnBeHit;
        }

        private void OnBeHit()
        {
            m_onHitCount++;
        }
    }

    /// <summary>
    /// Properties while the owner is not moving.
    /// </summary>
    internal class FightBufPropertiesModifyWhenMoveIdle : FightBufPropertiesModify
    {
        public FightBufPropertiesModifyWhenMoveIdle(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // Any state other than Move passes, not only Idle.
            funTestPropertiesCond = () => m_ownerFightActor.State != FightActor.StateId.Move;
        }
    }

    /// <summary>
    /// Properties against a target that has any of the FightFlag bits of ParamList[0]; none
    /// otherwise.
    /// </summary>
    internal class FightBufPropertiesModifyByTargetFightFlag : FightBufPropertiesModify
    {
        public FightBufPropertiesModifyByTargetFightFlag(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            // Without a target there is no bonus, and 0 is reported as stable.
            stable = true;
            return 0;
        }

        internal override int GetPropertiesByIdWithTarget(PropertiesId propertiesId, FightActor destActor)
        {
            bool stable;
            // ParamList[0] is cast to uint and used as the flag mask given to TestFightFlag.
            return destActor.TestFightFlag((uint)m_confBufInfo.ParamList[0]) ? base.GetPropertiesById(propertiesId, out stable) : 0;
        }
    }

    /// <summary>
    /// Properties against a target of the sex ParamList[0] (1 male, 2 female); none otherwise.
    /// </summary>
    internal class FightBufPropertiesModifyByTargetSex : FightBufPropertiesModify
    {
        public FightBufPropertiesModifyByTargetSex(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        internal override int GetPropertiesById(PropertiesId propertiesId, out bool stable)
        {
            stable = true;
            return 0;
        }

        internal override int GetPropertiesByIdWithTarget(PropertiesId propertiesId, FightActor destActor)
        {
            // Cards take their sex from the card config and monsters from the monster config. Any
            // other actor gets 0, which matches only when ParamList[0] is 0.
            int sex = destActor is CardFightActor ? (destActor as CardFightActor).CardInfo.ConfCardInfo.CharacterSex
                : destActor is MonsterFightActor ? (destActor as MonsterFightActor).ConfMonsterInfo.MonsterSex : 0;
            bool stable;
            return sex == m_confBufInfo.ParamList[0] ? base.GetPropertiesById(propertiesId, out stable) : 0;
        }
    }

    /// <summary>
    /// At the battle's start the owner takes ParamList[0] skill balls of its own colour.
    /// </summary>
    internal class FightBufTakeSkillBallOnBattleStart : FightBuf
    {
        public FightBufTakeSkillBallOnBattleStart(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        internal override void OnActive()
        {
            List<ProfessionType> ballList = new List<ProfessionType>();
            // The list is built before any take, so the listener receives every requested ball
            // while takeCount counts only successes. For example, ParamList[0] = 3 with two
            // successful takes reports three balls and 2.
            for (int i = 0; i < m_confBufInfo.ParamList[0]; i++)
            {
                ballList.Add(m_ownerFightActor.ProfessionType);
            }
            int takeCount = 0;
            foreach (ProfessionType color in ballList)
            {
                takeCount += m_battle.TakeSkillBall(m_ownerFightActor, color) ? 1 : 0;
            }
            // Only a listener that implements IPveBattleListener is told. Other listeners, or a
            // null one, get no notice.
            IPveBattleListener listener = m_battle.Listener as IPveBattleListener;
            if (listener != null)
            {
                listener.OnPveTakeSkillBallOnBattleStart(ballList, takeCount);
            }
        }
    }

    /// <summary>
    /// On each kill of the owner, with the chance ParamList[0] (1/10000), a skill ball of its colour.
    /// </summary>
    internal class FightBufTakeSkillBallOnKill : FightBuf
    {
        public FightBufTakeSkillBallOnKill(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
        }

        internal override void OnActive()
        {
            m_ownerFightActor.EventOnKill += OnKill;
        }

        internal override void OnDetach()
        {
            m_ownerFightActor.EventOnKill -= OnKill;
        }

        private void OnKill(FightActor deadActor)
        {
            // The chance is in ten-thousandths: when Next(10000) yields 0 to 9999, a value of 2500
            // succeeds a quarter of the time, and 10000 or more always succeeds.
            if (m_battle.Random.Next(10000) < m_confBufInfo.ParamList[0])
            {
                bool isTake = m_battle.TakeSkillBall(m_ownerFightActor, m_ownerFightActor.ProfessionType);
                if (m_battle.Listener != null)
                {
                    // The listener is told whether or not the take succeeded, and isTake says
                    // which.
                    m_battle.Listener.OnBufAddSkillBallOnKill(m_ownerFightActor.ProfessionType, isTake, m_ownerFightActor);
                }
            }
        }
    }

    /// <summary>
    /// The owner's normal hits heal it by HealPercent (ParamList[0], 0-100) of their damage.
    /// </summary>
    internal class FightBufVampire : FightBuf
    {
        public FightBufVampire(ConfBufInfo confBufInfo, ulong instanceId, bool canBeRemove = true)
            : base(confBufInfo, instanceId, canBeRemove)
        {
            // Read once at construction, so ParamList must have at least one entry.
            HealPercent = confBufInfo.ParamList[0];
        }

        public int HealPercent { get; private set; }
    }
}
