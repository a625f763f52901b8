/*
 * Fills the star-box dialog from config data and hands the base dialog's SetupBoxDlg three
 * callbacks: one builds the star-bonus request, one reads the granted items from its reply, and
 * one marks the sending box item as taken.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// A star box of the levels screen: what it holds and the stars it needs; "get" (while it can be
    /// taken) claims it, shows what it gave and marks the box taken.
    /// </summary>
    public class PveInstanceLevelsBoxRewardUITask : SimpleFunctionalDlgUITask
    {
        public PveInstanceLevelsBoxRewardUITask()
            : base(typeof(PveInstanceLevelsBoxRewardUITask).Name, "PveInstanceLevelsBoxRewardUI")
        {
        }

        public void SetupForStart(int boxItemId, int instanceId, string difficulty, int boxIndex, int starNum, byte boxState, PveInstanceLevelsBoxItemController sender)
        {
            List<string> contents = new List<string>();
            ConfItem boxItem = LogicDataHelper.ConfigDataLoader.GetItemInfo(boxItemId);
            // The box item's UseParam names the static box whose content entries become the
            // ContentLabel text, joined with commas in config order.
            foreach (StaticBoxContent content in LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(boxItem.UseParam).Content)
            {
                contents.Add(GetContentText(content.Type, content.Id, content.Num));
            }
            Dictionary<string, string> labels = new Dictionary<string, string>();
            labels["StarNumLabel"] = starNum.ToString();
            labels["ContentLabel"] = string.Join(", ", contents.ToArray());
            bool canTake = boxState == ClientPveInstanceDifficultInfo.BoxStateCanTake;
            // The difficulty string is parsed inside the request factory; Enum.Parse throws if the
            // string names no InstanceDifficultType member.
            SetupBoxDlg("PveInstanceLevelsBoxReward", labels, canTake,
                () => new PveInstanceStarBonusReqNetTask(instanceId, (InstanceDifficultType)Enum.Parse(typeof(InstanceDifficultType), difficulty), boxIndex),
                task => task.Msg.ItemList, () => sender.SetBoxState(PveInstanceLevelsBoxItemController.BoxStateType.Taken));
        }
    }
}
