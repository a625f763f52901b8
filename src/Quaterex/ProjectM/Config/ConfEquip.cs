using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Equip row; Star and SubStar are bytes and CombineCount is uint.
    /// </summary>
    [Serializable]
     public class ConfEquip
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
        public EquipSubType SubType;

        // <summary>
        // Star
        // </summary>
        public byte Star;

        // <summary>
        // SubStar
        // </summary>
        public byte SubStar;

        // <summary>
        // InitPropertiesAttack
        // </summary>
        public int InitPropertiesAttack;

        // <summary>
        // InitPropertiesHP
        // </summary>
        public int InitPropertiesHP;

        // <summary>
        // PropertiesGrowsTemplateId
        // </summary>
        public int PropertiesGrowsTemplateId;

        // <summary>
        // ReformTemplateId
        // </summary>
        public int ReformTemplateId;

        // <summary>
        // Price
        // </summary>
        public int Price;

        // <summary>
        // CombineCount
        // </summary>
        public uint CombineCount;

        // <summary>
        // IconRes
        // </summary>
        public string IconRes;

        // <summary>
        // BookSort
        // </summary>
        public int BookSort;

    }
}
