using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Item row; Star is a byte, and DropDesc is a bool despite its name.
    /// </summary>
    [Serializable]
     public class ConfItem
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
        // Star
        // </summary>
        public byte Star;

        // <summary>
        // UseFunId
        // </summary>
        public ItemUseFunctionType UseFunId;

        // <summary>
        // NeedItemId
        // </summary>
        public int NeedItemId;

        // <summary>
        // UseParam
        // </summary>
        public int UseParam;

        // <summary>
        // SellPrice
        // </summary>
        public int SellPrice;

        // <summary>
        // Icon
        // </summary>
        public string Icon;

        // <summary>
        // DetailDesc
        // </summary>
        public string DetailDesc;

        // <summary>
        // BriefDesc
        // </summary>
        public string BriefDesc;

        // <summary>
        // SortId
        // </summary>
        public int SortId;

        // <summary>
        // UseSuccessDesc
        // </summary>
        public string UseSuccessDesc;

        // <summary>
        // DropDesc
        // </summary>
        public bool DropDesc;

    }
}
