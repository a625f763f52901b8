using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Card row keyed by CardId. Star and SubStar are bytes from 0 to 255, AccompanySkillId and
    /// FragmentCount are ushort, and every list starts empty rather than null.
    /// </summary>
    [Serializable]
     public class ConfCardInfo
    {
        // <summary>
        // ID
        // </summary>
        public int CardId;

        // <summary>
        // CharacterName
        // </summary>
        public string CharacterName;

        // <summary>
        // CharacterNameSpell
        // </summary>
        public string CharacterNameSpell;

        // <summary>
        // NameId
        // </summary>
        public int NameId;

        // <summary>
        // CharacterSex
        // </summary>
        public int CharacterSex;

        // <summary>
        // CharacterDesc
        // </summary>
        public string CharacterDesc;

        // <summary>
        // Star
        // </summary>
        public byte Star;

        // <summary>
        // SubStar
        // </summary>
        public byte SubStar;

        // <summary>
        // AvatarInfoId
        // </summary>
        public int AvatarInfoId;

        // <summary>
        // NormalActiveSkillId
        // </summary>
        public int NormalActiveSkillId;

        // <summary>
        // MeleeActiveSkillId4Shooter
        // </summary>
        public int MeleeActiveSkillId4Shooter;

        // <summary>
        // ProfessionType
        // </summary>
        public ProfessionType ProfessionType;

        // <summary>
        // IsFightable
        // </summary>
        public bool IsFightable;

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
        // PropertiesGrowsTemplateId
        // </summary>
        public int PropertiesGrowsTemplateId;

        // <summary>
        // ActiveSkillId
        // </summary>
        public int ActiveSkillId;

        // <summary>
        // ActiveSkillPvpCastChance
        // </summary>
        public int ActiveSkillPvpCastChance;

        // <summary>
        // AccompanySkillId
        // </summary>
        public ushort AccompanySkillId;

        // <summary>
        // SellGameMoney
        // </summary>
        public int SellGameMoney;

        // <summary>
        // SellLegacyPoint
        // </summary>
        public int SellLegacyPoint;

        // <summary>
        // SacrificeGuardSoul
        // </summary>
        public int SacrificeGuardSoul;

        // <summary>
        // OverFlyTemplateId
        // </summary>
        public int OverFlyTemplateId;

        // <summary>
        // EvolutionTemplateId
        // </summary>
        public int EvolutionTemplateId;

        // <summary>
        // FragmentCount
        // </summary>
        public ushort FragmentCount;

        // <summary>
        // CardPictureId
        // </summary>
        public int CardPictureId;

        // <summary>
        // SkillDialog
        // </summary>
        public string SkillDialog;

        // <summary>
        // MainUIDialogList
        // </summary>
        public string MainUIDialogList;

        // <summary>
        // PainterName
        // </summary>
        public string PainterName;

        // <summary>
        // BookSort
        // </summary>
        public int BookSort;

        // <summary>
        // PassiveSkillIds
        // </summary>
        public List<ushort> PassiveSkillIds = new List<ushort>();

        // <summary>
        // EquipLink
        // </summary>
        public List<CardInfoEquipLink> EquipLink = new List<CardInfoEquipLink>();

        // <summary>
        // KongfuLink
        // </summary>
        public List<CardInfoKongfuLink> KongfuLink = new List<CardInfoKongfuLink>();

        // <summary>
        // CardLink
        // </summary>
        public List<int> CardLink = new List<int>();

        // <summary>
        // TalkAudio
        // </summary>
        public List<string> TalkAudio = new List<string>();

        // <summary>
        // TalkText
        // </summary>
        public List<string> TalkText = new List<string>();

    }
}
