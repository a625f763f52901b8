using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// Search and join on the guild list.
    /// </summary>
    public partial class GuildListAndCreateUITak
    {
        /// <summary>
        /// Lists the guilds whose name holds the search text or whose id it is; an empty text lists all.
        /// </summary>
        private void OnSearchButtonClick()
        {
            Debug.Log("GuildUITask::OnSearchButtonClick");
            if (_blockUIInput || state != TaskState.Running)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            SendAndShow(new GuildSearchReqNetTask(_guildListUIController.GuildListUIRoot.GetSearchUIInputValue()), "GuildList", "NetTaskFail");
        }

        /// <summary>
        /// A guild that takes the player opens as the player's guild, as after a create.
        /// </summary>
        private void OnJoinButtonClick(string guildId)
        {
            Debug.Log("GuildUITask::OnJoinButtonClick");
            if (_blockUIInput || state != TaskState.Running)
                return;

            PMCommonUtility.PlaySoundWithID("CommonButton");
            SendAndShow(new GuildApplyReqNetTask(guildId), "GuildDetailInfo", "GuildApplyFail");
        }

        /// <summary>
        /// Sends the request with input blocked; once it succeeds the screen shows mode, else the
        /// failKey tip.
        /// </summary>
        private void SendAndShow(NetworkTransactionTask task, string mode, string failKey)
        {
            _blockUIInput = true;
            task.onStop += (Task stoppedTask) =>
            {
                _blockUIInput = false;
                if (task.isSuccess)
                {
                    _mode = mode;
                    UpdateDynamicDataAndView();
                }
                else
                {
                    GuildUITakHelper.ShowFail(task, failKey);
                }
            };
            task.Start();
        }
    }
}
