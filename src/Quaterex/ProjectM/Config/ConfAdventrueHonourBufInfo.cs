using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Honour buff row that links to a buff row through BufId and shows the LimitDesc and
    /// EffectDesc texts.
    /// </summary>
    [Serializable]
     public class ConfAdventrueHonourBufInfo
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
        // BufId
        // </summary>
        public int BufId;

        // <summary>
        // LimitDesc
        // </summary>
        public string LimitDesc;

        // <summary>
        // EffectDesc
        // </summary>
        public string EffectDesc;

        // <summary>
        // NeedHonour
        // </summary>
        public int NeedHonour;

    }
}
