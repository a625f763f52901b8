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
            foreach (StaticBoxContent content in LogicDataHelper.ConfigDataLoader.GetStaticBoxInfo(boxItem.UseParam).Content)
            {
                string icon;
                string name;
                bool isFragment = false;
                PlayerContext.GetDetailFromItemIdAndType(content.Type, content.Id, out icon, out name, ref isFragment);
                contents.Add(name + " x" + content.Num);
            }
            Dictionary<string, string> labels = new Dictionary<string, string>();
            labels["StarNumLabel"] = starNum.ToString();
            labels["ContentLabel"] = string.Join(", ", contents.ToArray());
            bool canTake = boxState == ClientPveInstanceDifficultInfo.BoxStateCanTake;
            SetupDlg("PveInstanceLevelsBoxReward", canTake ? new string[] { "ButtonGet", "ButtonClose" } : new string[] { "ButtonClose" }, labels, buttonName =>
            {
                if (buttonName != "ButtonGet")
                {
                    return;
                }
                InstanceDifficultType difficultType = (InstanceDifficultType)Enum.Parse(typeof(InstanceDifficultType), difficulty);
                PveInstanceStarBonusReqNetTask task = new PveInstanceStarBonusReqNetTask(instanceId, difficultType, boxIndex);
                task.onStop += t =>
                {
                    if (task.isSuccess)
                    {
                        sender.SetBoxState(PveInstanceLevelsBoxItemController.BoxStateType.Taken);
                        UITaskManager.Instance.StartUITask<GetItemUITask>(typeof(GetItemUITask).Name, getItemTask => getItemTask.SetupForStart(task.Msg.ItemList));
                    }
                    else
                    {
                        TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(task.isRelogin ? "NetTaskFailRelogin" : "NetTaskFail", string.Empty).Value);
                    }
                };
                task.Start();
            });
        }
    }
}
