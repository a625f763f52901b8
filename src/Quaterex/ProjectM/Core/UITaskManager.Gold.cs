using System;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Core
{
    public partial class UITaskManager
    {
        /// <summary>
        /// True when the player has that much gold. Else the lack-of-gold tip shows and the caller's
        /// screen stays: no screen of this version sends the player off to get gold, so neither
        /// from nor onFail (the way back to that screen) is used yet.
        /// </summary>
        public static bool CheckGold(int gold, UITaskBase from, Action onFail)
        {
            if (GameClient.instance.playerContext.goldMoney >= gold)
            {
                return true;
            }
            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("LackOfGold", "LackOfGold").Value, TipsType.Error);
            return false;
        }
    }
}
