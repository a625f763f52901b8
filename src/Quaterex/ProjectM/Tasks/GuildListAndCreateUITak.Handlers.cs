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
            GuildSearchReqNetTask task = new GuildSearchReqNetTask(_guildListUIController.GuildListUIRoot.GetSearchUIInputValue());
            _blockUIInput = true;
            task.onStop += (Task stoppedTask) =>
            {
                _blockUIInput = false;
                if (((GuildSearchReqNetTask)stoppedTask).isSuccess)
                {
                    _mode = "GuildList";
                    UpdateDynamicDataAndView();
                }
                else
                {
                    GuildUITakHelper.ShowFail((GuildSearchReqNetTask)stoppedTask, "NetTaskFail");
                }
            };
            task.Start();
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
            GuildApplyReqNetTask task = new GuildApplyReqNetTask(guildId);
            _blockUIInput = true;
            task.onStop += (Task stoppedTask) =>
            {
                _blockUIInput = false;
                if (((GuildApplyReqNetTask)stoppedTask).isSuccess)
                {
                    _mode = "GuildDetailInfo";
                    UpdateDynamicDataAndView();
                }
                else
                {
                    GuildUITakHelper.ShowFail((GuildApplyReqNetTask)stoppedTask, "GuildApplyFail");
                }
            };
            task.Start();
        }
    }
}
