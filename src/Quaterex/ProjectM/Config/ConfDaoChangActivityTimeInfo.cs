using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// ApplicationStartTime is a string while the fight start and end times are ints, so the two
    /// are not read in the same form.
    /// </summary>
    [Serializable]
     public class ConfDaoChangActivityTimeInfo
    {
        // <summary>
        // TimeDataId
        // </summary>
        public int TimeDataId;

        // <summary>
        // ApplicationStartTime
        // </summary>
        public string ApplicationStartTime;

        // <summary>
        // ApplicationPeriodDays
        // </summary>
        public int ApplicationPeriodDays;

        // <summary>
        // FightStartTime
        // </summary>
        public int FightStartTime;

        // <summary>
        // FightEndTime
        // </summary>
        public int FightEndTime;

        // <summary>
        // FightPeriodDays
        // </summary>
        public int FightPeriodDays;

        // <summary>
        // SettlementPeriodDays
        // </summary>
        public int SettlementPeriodDays;

    }
}
