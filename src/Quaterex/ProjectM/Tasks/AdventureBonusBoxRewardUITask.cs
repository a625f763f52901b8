/*
 * Fills the box dialog for one special way point. The config of the point's level supplies the
 * listed contents, the adventure context decides whether the box can be claimed, and SetupBoxDlg
 * receives the request to send, how to read the granted items from its reply, and the point's new
 * state.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// A special way point's box: what it holds; "get" (once the point is reached and while the
    /// box is there) claims it and shows what it gave.
    /// </summary>
    public class AdventureBonusBoxRewardUITask : SimpleFunctionalDlgUITask
    {
        public AdventureBonusBoxRewardUITask()
            : base(typeof(AdventureBonusBoxRewardUITask).Name, "AdventureBonusBoxRewardUI")
        {
        }

        public void SetupForStart(AdventureUISpecialWayPointController wayPoint)
        {
            ClientAdventrueContext adventure = GameClient.instance.playerContext.clientAdventrueInfo;
            List<string> contents = new List<string>();
            foreach (AdventrueLevelInfoContent content in (LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader).GetAdventrueLevelInfo(wayPoint.Level).Content)
            {
                contents.Add(GetContentText(content.Type, content.Id, content.Num));
            }
            Dictionary<string, string> labels = new Dictionary<string, string>();
            // Two entries give "A, B"; no entries give an empty label.
            labels["ContentLabel"] = string.Join(", ", contents.ToArray());
            // Example: at CurrentLevel 5, the point of level 3 is claimable unless 3 is already in
            // BonusTaken, while a point of level 6 is not.
            bool canTake = wayPoint.Level <= adventure.CurrentLevel && !adventure.BonusTaken.Contains(wayPoint.Level);
            SetupBoxDlg("AdventureBonusBoxReward", labels, canTake, () => new AdventureBonusBoxReqNetTask(wayPoint.Level), task => task.Msg.ItemList, () => wayPoint.SetState("Taken"));
        }
    }
}
