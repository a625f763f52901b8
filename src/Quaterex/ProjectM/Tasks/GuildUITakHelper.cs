using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// What the two guild detail screens (GuildDetailInfoUITak and its twin GuildDetailInfoTipUITak)
    /// do alike: their sub-panels, the tip of a failed request, and the way back to the guild list.
    /// </summary>
    internal static class GuildUITakHelper
    {
        /// <summary>
        /// The relogin text when the connection was lost, else the string of failKey.
        /// </summary>
        public static void ShowFail(NetworkTransactionTask task, string failKey)
        {
            string key = task.isRelogin ? "NetTaskFailRelogin" : failKey;
            TipsBoxTask.Show(LogicDataHelper.ConfigDataLoader.GetStringTableInfo(key, key).Value, TipsType.Error);
        }

        /// <summary>
        /// The explain panel over the others closed; its close button closes it.
        /// </summary>
        public static void ShowExplain(GuildDetailInfoUIController ctrl)
        {
            ctrl.ShowMemberInfo();
            ctrl.GuildExplainRoot.gameObject.SetActive(true);
            ctrl.GuildExplainRoot.EventOnCloseButtonClick -= ctrl.ShowMemberInfo;
            ctrl.GuildExplainRoot.EventOnCloseButtonClick += ctrl.ShowMemberInfo;
        }

        public static void ShowAnnouncement(GuildDetailInfoUIController ctrl)
        {
            ctrl.ShowMemberInfo();
            ctrl.GuildAnnouncementChangerUIRoot.gameObject.SetActive(true);
        }

        /// <summary>
        /// The log panel with one row per event, over the others closed; its close button closes it.
        /// </summary>
        public static void ShowLog(GuildDetailInfoUIController ctrl, List<ProGuildEventInfo> eventList)
        {
            ctrl.ShowMemberInfo();
            ctrl.GuildLogRoot.gameObject.SetActive(true);
            ctrl.GuildLogRoot.UpdateGuildLog(eventList);
            ctrl.GuildLogRoot.EventOnCloseButtonClick -= ctrl.ShowMemberInfo;
            ctrl.GuildLogRoot.EventOnCloseButtonClick += ctrl.ShowMemberInfo;
        }

        /// <summary>
        /// Once the player is out of the guild: fetches the guilds, ends the detail screen and opens
        /// the list.
        /// </summary>
        public static void ReturnToGuildList(Task detailTask)
        {
            OnGuildInfoReqNetTask infoTask = new OnGuildInfoReqNetTask();
            infoTask.onStop += (Task stoppedTask) =>
            {
                if (!((NetworkTransactionTask)stoppedTask).isSuccess)
                {
                    ShowFail((NetworkTransactionTask)stoppedTask, "NetTaskFail");
                    return;
                }
                detailTask.Stop();
                UITaskManager.Instance.StartUITask<GuildListAndCreateUITak>(typeof(GuildListAndCreateUITak).Name, (task) => task.SetupForStart(detailTask.name));
            };
            infoTask.Start();
        }
    }
}
