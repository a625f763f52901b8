using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// What the two guild detail screens (GuildDetailInfoUITak and its twin GuildDetailInfoTipUITak)
    /// do alike: their sub-panels, the log and resign requests, the tip of a failed request, and the
    /// way back to the guild list.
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
        /// Fetches the guild's log; once in, the log panel with one row per event, over the others
        /// closed (its close button closes it). unblock runs when the answer is in.
        /// </summary>
        public static void RequestLog(GuildDetailInfoUIController ctrl, Action unblock)
        {
            GuildEventReqNetTask task = new GuildEventReqNetTask();
            task.onStop += (Task stoppedTask) =>
            {
                unblock();
                if (task.isSuccess)
                {
                    ctrl.ShowMemberInfo();
                    ctrl.GuildLogRoot.gameObject.SetActive(true);
                    ctrl.GuildLogRoot.UpdateGuildLog(GameClient.instance.playerContext.GuildCtx.proGuildEventList);
                    ctrl.GuildLogRoot.EventOnCloseButtonClick -= ctrl.ShowMemberInfo;
                    ctrl.GuildLogRoot.EventOnCloseButtonClick += ctrl.ShowMemberInfo;
                }
                else
                {
                    ShowFail(task, "NetTaskFail");
                }
            };
            task.Start();
        }

        /// <summary>
        /// Leaves the guild, then goes back to the list; unblock runs when the answer is in.
        /// </summary>
        public static void Resign(Task detailTask, Action unblock)
        {
            GuildResignReqNetTask task = new GuildResignReqNetTask();
            task.onStop += (Task stoppedTask) =>
            {
                unblock();
                if (task.isSuccess)
                {
                    ReturnToGuildList(detailTask);
                }
                else
                {
                    ShowFail(task, "GuildResignFail");
                }
            };
            task.Start();
        }

        /// <summary>
        /// Once the player is out of the guild: fetches the guilds, ends the detail screen and opens
        /// the list.
        /// </summary>
        private static void ReturnToGuildList(Task detailTask)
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
