/*
 * Button handlers for the guild detail tip screen, each ignored while input is blocked or the task
 * is not Running. Log and resign block input before calling GuildUITakHelper and pass
 * UnblockUIInput as the callback that lifts the block; explain and announcement only show a panel
 * and do not block.
 */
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
            // Blocking before the request means a second tap is ignored until UnblockUIInput is
            // called back.
            _blockUIInput = true;
            GuildUITakHelper.RequestLog(_guildDetailInfoUIController, UnblockUIInput);
        }

        /// <summary>
        /// The leader's way out: a leaving leader ends the guild.
        /// </summary>
        private void OnGuildDismissButtonClick()
        {
            // Goes through the resign handler, so the same gate and block apply.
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
    }
}
