using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Story row; the field StoryTrigerType keeps its spelling while its type StoryTriggerType does
    /// not.
    /// </summary>
    [Serializable]
     public class ConfBattleStory
    {
        // <summary>
        // Id
        // </summary>
        public int StoryId;

        // <summary>
        // StoryTrigerType
        // </summary>
        public StoryTriggerType StoryTrigerType;

        // <summary>
        // BattleId
        // </summary>
        public int BattleId;

        // <summary>
        // WaveId
        // </summary>
        public int WaveId;

        // <summary>
        // StoryBoardId
        // </summary>
        public int StoryBoardId;

    }
}
