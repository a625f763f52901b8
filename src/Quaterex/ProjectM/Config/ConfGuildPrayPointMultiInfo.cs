using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// KongfuStar and Num are bytes from 0 to 255.
    /// </summary>
    [Serializable]
     public class ConfGuildPrayPointMultiInfo
    {
        // <summary>
        // ID
        // </summary>
        public int ID;

        // <summary>
        // KongfuStar
        // </summary>
        public byte KongfuStar;

        // <summary>
        // Num
        // </summary>
        public byte Num;

        // <summary>
        // PrayPointMulti
        // </summary>
        public int PrayPointMulti;

    }
}
