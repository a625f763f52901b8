using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Monster row; PassiveSkillIds holds ints here while the card row uses ushort for them, and
    /// the list starts empty.
    /// </summary>
    [Serializable]
     public class ConfMonsterInfo
    {
        // <summary>
        // MonsterId
        // </summary>
        public int MonsterId;

        // <summary>
        // MonsterName
        // </summary>
        public string MonsterName;

        // <summary>
        // AvatarInfoId
        // </summary>
        public int AvatarInfoId;

        // <summary>
        // ProfessionType
        // </summary>
        public ProfessionType ProfessionType;

        // <summary>
        // DefaultAIId
        // </summary>
        public int DefaultAIId;

        // <summary>
        // MonsterSex
        // </summary>
        public int MonsterSex;

        // <summary>
        // InitLevel
        // </summary>
        public int InitLevel;

        // <summary>
        // InitPropertiesAttack
        // </summary>
        public int InitPropertiesAttack;

        // <summary>
        // InitPropertiesHP
        // </summary>
        public int InitPropertiesHP;

        // <summary>
        // InitPropertiesDefend
        // </summary>
        public int InitPropertiesDefend;

        // <summary>
        // InitPropertiesCriticalRate
        // </summary>
        public int InitPropertiesCriticalRate;

        // <summary>
        // InitPropertiesRangeDamageReduce
        // </summary>
        public int InitPropertiesRangeDamageReduce;

        // <summary>
        // InitPropertiesMoveSpeedMulti
        // </summary>
        public int InitPropertiesMoveSpeedMulti;

        // <summary>
        // InitPropertiesMoveAnimationSpeed
        // </summary>
        public int InitPropertiesMoveAnimationSpeed;

        // <summary>
        // InitAttackSpeedMulti
        // </summary>
        public int InitAttackSpeedMulti;

        // <summary>
        // InitHealSpeedMulti
        // </summary>
        public int InitHealSpeedMulti;

        // <summary>
        // PropertiesGrowsTemplateId
        // </summary>
        public int PropertiesGrowsTemplateId;

        // <summary>
        // NormalActiveSkillId
        // </summary>
        public int NormalActiveSkillId;

        // <summary>
        // MeleeActiveSkillId4Shooter
        // </summary>
        public int MeleeActiveSkillId4Shooter;

        // <summary>
        // ActiveSkillId
        // </summary>
        public int ActiveSkillId;

        // <summary>
        // FirstActiveSkillCD
        // </summary>
        public int FirstActiveSkillCD;

        // <summary>
        // ActiveSkillCD
        // </summary>
        public int ActiveSkillCD;

        // <summary>
        // PassiveSkillIds
        // </summary>
        public List<int> PassiveSkillIds = new List<int>();

    }
}
