/*
 * Turns a skill id into the matching ActiveSkill subclass. It looks up the config entry and
 * switches on its SkillType. An unknown id throws InvalidConfIdException. A known id whose type
 * has no case returns null, so callers must handle null. Only the Slash and Heal constructors
 * receive the range multipliers.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.BattleSimulater.FightActorNs;

namespace Quaterex.ProjectM.BattleSimulater.Skill
{
    internal static class ActiveSkillFactory
    {
        /// <summary>
        /// Both multipliers default to 0. The attack one goes only to Slash and the heal one only
        /// to Heal; every other type ignores them.
        /// </summary>
        public static ActiveSkill CreateSkill(int skillId, FightActor ownerFightActor, BattleBase battle, int normalAttackSkillRangMulti = 0, int normalHealSkillRangeMulti = 0)
        {
            var skillInfo = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(skillId);
            if (skillInfo == null)
            {
                throw new InvalidConfIdException("invalid skillid", skillId);
            }
            switch (skillInfo.SkillType)
            {
                case ActiveSkillType.Slash:
                    return new ActiveSkillSlash(skillInfo, ownerFightActor, battle, normalAttackSkillRangMulti);
                case ActiveSkillType.Shoot:
                    return new ActiveSkillShoot(skillInfo, ownerFightActor, battle);
                case ActiveSkillType.MultiSlash:
                    return new ActiveSkillMultiSlash(skillInfo, ownerFightActor, battle);
                case ActiveSkillType.Charge:
                    return new ActiveSkillCharge(skillInfo, ownerFightActor, battle);
                case ActiveSkillType.SlashDamageBySelfHP:
                    return new ActiveSkillSlashDamageBySelfHP(skillInfo, ownerFightActor, battle);
                case ActiveSkillType.AttachBuf:
                    return new ActiveSkillAttachBuf(skillInfo, ownerFightActor, battle);
                case ActiveSkillType.Sing:
                    return new ActiveSkillSing(skillInfo, ownerFightActor, battle);
                case ActiveSkillType.ShootToSky:
                    return new ActiveSkillShootToSky(skillInfo, ownerFightActor, battle);
                case ActiveSkillType.Heal:
                    return new ActiveSkillHeal(skillInfo, ownerFightActor, battle, normalHealSkillRangeMulti);
                case ActiveSkillType.Magic:
                    return new ActiveSkillMagic(skillInfo, ownerFightActor, battle);
                default:
                    break;
            }
            // This null is reached only for a valid config whose SkillType has no case above.
            return null;
        }
    }
}
