using Quaterex.ProjectM.Core;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The buttons of the guild detail twin, as on GuildDetailInfoUITak.
    /// </summary>
    public partial class GuildDetailInfoTipUITak
    {
        private void OnExplainButtonClick()
        {
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }
            GuildUITakHelper.ShowExplain(_guildDetailInfoUIController);
        }

        private void OnGuildAnnouncementButtonClick()
        {
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }
            GuildUITakHelper.ShowAnnouncement(_guildDetailInfoUIController);
        }

        private void OnGuildLogButtonClick()
        {
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }
            GuildEventReqNetTask task = new GuildEventReqNetTask();
            _blockUIInput = true;
            task.onStop += (Task stoppedTask) =>
            {
                _blockUIInput = false;
                if (((GuildEventReqNetTask)stoppedTask).isSuccess)
                {
                    GuildUITakHelper.ShowLog(_guildDetailInfoUIController, playerContext.GuildCtx.proGuildEventList);
                }
                else
                {
                    GuildUITakHelper.ShowFail((GuildEventReqNetTask)stoppedTask, "NetTaskFail");
                }
            };
            task.Start();
        }

        /// <summary>
        /// The leader's way out: a leaving leader ends the guild.
        /// </summary>
        private void OnGuildDismissButtonClick()
        {
            OnGuildResignButtonClick();
        }

        private void OnGuildResignButtonClick()
        {
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }
            GuildResignReqNetTask task = new GuildResignReqNetTask();
            _blockUIInput = true;
            task.onStop += (Task stoppedTask) =>
            {
                _blockUIInput = false;
                if (((GuildResignReqNetTask)stoppedTask).isSuccess)
                {
                    GuildUITakHelper.ReturnToGuildList(this);
                }
                else
                {
                    GuildUITakHelper.ShowFail((GuildResignReqNetTask)stoppedTask, "GuildResignFail");
                }
            };
            task.Start();
        }
    }
}
