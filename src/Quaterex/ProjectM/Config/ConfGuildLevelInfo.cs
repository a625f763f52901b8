using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// LevelUpExp and MemberMax are uint, so they cannot be negative.
    /// </summary>
    [Serializable]
     public class ConfGuildLevelInfo
    {
        // <summary>
        // Level
        // </summary>
        public int Level;

        // <summary>
        // LevelUpExp
        // </summary>
        public uint LevelUpExp;

        // <summary>
        // MemberMax
        // </summary>
        public uint MemberMax;

        // <summary>
        // GuildShopItemCount
        // </summary>
        public int GuildShopItemCount;

        // <summary>
        // GuildPrayPointMulti
        // </summary>
        public int GuildPrayPointMulti;

    }
}
