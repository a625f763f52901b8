/*
 * Button handlers for the guild detail screen. Each is ignored while _blockUIInput is set or the
 * task is not Running; the handlers that start a request set the block first and clear it when the
 * request ends, either through UnblockUIInput or in the task's onStop handler. The four member
 * buttons all route into SendMemberPromotion, which, like the check button, acts on
 * _selectedMemberInfo and does nothing while it is null.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The buttons of the guild detail screen: its panels, leaving the guild, and managing the
    /// member whose popup is open.
    /// </summary>
    public partial class GuildDetailInfoUITak
    {
        /// <summary>
        /// The member whose popup is open; null means none, and SendMemberPromotion clears it after
        /// a successful change.
        /// </summary>
        private ProGuildMemberInfo _selectedMemberInfo;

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
            _blockUIInput = true;
            GuildUITakHelper.RequestLog(_guildDetailInfoUIController, UnblockUIInput);
        }

        /// <summary>
        /// The leader's way out: a leaving leader ends the guild.
        /// </summary>
        private void OnGuildDismissButtonClick()
        {
            // Dismiss runs the resign path, with its gate and block.
            OnGuildResignButtonClick();
        }

        private void OnGuildResignButtonClick()
        {
            if (_blockUIInput == true || state != TaskState.Running)
            {
                return;
            }
            _blockUIInput = true;
            GuildUITakHelper.Resign(this, UnblockUIInput);
        }

        private void OnMemberDetailInfoPromotionButtonClick()
        {
            // Each member button sets exactly one of the four flags, in the order setCEO, setVP,
            // setStaff, fire: promotion sets setVP, demotion setStaff, demise setCEO and fire the
            // last.
            SendMemberPromotion(false, true, false, false);
        }

        private void OnMemberDetailInfoDemotionButtonClick()
        {
            SendMemberPromotion(false, false, true, false);
        }

        private void OnMemberDetailInfoDemiseButtonClick()
        {
            SendMemberPromotion(true, false, false, false);
        }

        private void OnMemberDetailInfoBFireButtonClick()
        {
            SendMemberPromotion(false, false, false, true);
        }

        /// <summary>
        /// Looks at the member's battle team; no screen of this version shows it.
        /// </summary>
        private void OnMemberDetailInfoCheckButtonClick()
        {
            if (_blockUIInput == true || state != TaskState.Running || _selectedMemberInfo == null)
            {
                return;
            }
            GuildMemberObserveReqNetTask task = new GuildMemberObserveReqNetTask(_selectedMemberInfo.UserId);
            // Blocking until onStop keeps a second tap from starting another observe request.
            _blockUIInput = true;
            task.onStop += (Task stoppedTask) =>
            {
                // The block is cleared first, so input returns on success and failure alike.
                _blockUIInput = false;
                GuildMemberObserveReqNetTask t = (GuildMemberObserveReqNetTask)stoppedTask;
                if (t.isSuccess)
                {
                    // The fetched team is only logged, by its slot count.
                    Debug.Log("GuildDetailInfoUITask::OnMemberDetailInfoCheckButtonClick team slots = " + t.memberBattleTeam.Count);
                }
                else
                {
                    GuildUITakHelper.ShowFail(t, "NetTaskFail");
                }
            };
            task.Start();
        }

        /// <summary>
        /// On success the screen shows the guild as changed, with the popup closed.
        /// </summary>
        private void SendMemberPromotion(bool setCEO, bool setVP, bool setStaff, bool fire)
        {
            if (_blockUIInput == true || state != TaskState.Running || _selectedMemberInfo == null)
            {
                return;
            }
            GuildPromotionReqNetTask task = new GuildPromotionReqNetTask(_selectedMemberInfo.UserId, setCEO, setVP, setStaff, fire);
            _blockUIInput = true;
            task.onStop += (Task stoppedTask) =>
            {
                _blockUIInput = false;
                if (((GuildPromotionReqNetTask)stoppedTask).isSuccess)
                {
                    // The selection is cleared before the redraw, so the redraw finds no member
                    // selected.
                    _selectedMemberInfo = null;
                    UpdateDynamicDataAndView();
                }
                else
                {
                    // On failure the selection stays, so the same member can be acted on again.
                    GuildUITakHelper.ShowFail((GuildPromotionReqNetTask)stoppedTask, "GuildPromotionFail");
                }
            };
            task.Start();
        }
    }
}
