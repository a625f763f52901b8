using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Kongfu row; EnhanceTemplateId and ReformLevelMax are short while other ids are int, and
    /// CombineCount is uint.
    /// </summary>
    [Serializable]
     public class ConfKongfu
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // Name
        // </summary>
        public string Name;

        // <summary>
        // BriefDesc
        // </summary>
        public string BriefDesc;

        // <summary>
        // DetailDesc
        // </summary>
        public string DetailDesc;

        // <summary>
        // SubType
        // </summary>
        public KongfuSubType SubType;

        // <summary>
        // Star
        // </summary>
        public byte Star;

        // <summary>
        // SubStar
        // </summary>
        public byte SubStar;

        // <summary>
        // Price
        // </summary>
        public int Price;

        // <summary>
        // CombineCount
        // </summary>
        public uint CombineCount;

        // <summary>
        // EnhanceExp
        // </summary>
        public int EnhanceExp;

        // <summary>
        // EnhanceLevelMax
        // </summary>
        public int EnhanceLevelMax;

        // <summary>
        // EnhanceTemplateId
        // </summary>
        public short EnhanceTemplateId;

        // <summary>
        // ReformLevelMax
        // </summary>
        public short ReformLevelMax;

        // <summary>
        // ReformPropertiesGrowHP
        // </summary>
        public int ReformPropertiesGrowHP;

        // <summary>
        // ReformPropertiesGrowAttack
        // </summary>
        public int ReformPropertiesGrowAttack;

        // <summary>
        // ReformPropertiesGrowDefence
        // </summary>
        public int ReformPropertiesGrowDefence;

        // <summary>
        // ReformTemplateId
        // </summary>
        public int ReformTemplateId;

        // <summary>
        // IconRes
        // </summary>
        public string IconRes;

        // <summary>
        // IsFragmentKeepExsit
        // </summary>
        public bool IsFragmentKeepExsit;

        // <summary>
        // GuildPrayPoint
        // </summary>
        public int GuildPrayPoint;

        // <summary>
        // BookSort
        // </summary>
        public int BookSort;

    }
}
