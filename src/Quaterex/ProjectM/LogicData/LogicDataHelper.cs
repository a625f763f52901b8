using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// Holds the design-table loader that the game logic reads through; GameClient sets it at start.
    /// </summary>
    public static class LogicDataHelper
    {
        public static IConfigDataLoader ConfigDataLoader { get; set; }
    }
}

// Imported by GuildListAndCreateUITak; nothing in it is used.
namespace Quaterex.ProjectM.LogicData.DropItem
{
}
