/*
 * Sends the express area's five kinds of request and raises each matching ack unchanged on its own
 * event. No state is kept here, so screens read everything from the ack they receive. The handlers
 * are registered by RegisterSFExpressHandlers, which RegisterHandlers calls at construction.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The SF express area: its five requests and their acks.
    /// </summary>
    public partial class PlayerContext
    {
        /// <summary>
        /// Each ack type is mapped to the event of the same name.
        /// </summary>
        private void RegisterSFExpressHandlers()
        {
            Register<SFExpressInfoAck>(msg => Raise(EventOnSFExpressInfoAck, msg));
            Register<SFExpressTaskListAck>(msg => Raise(EventOnSFExpressTaskListAck, msg));
            Register<SFExpressTaskSlotStartAck>(msg => Raise(EventOnSFExpressTaskSlotStartAck, msg));
            Register<SFExpressTaskSlotEndAck>(msg => Raise(EventOnSFExpressTaskSlotEndAck, msg));
            Register<SFExpressRefreshAck>(msg => Raise(EventOnSFExpressRefreshAck, msg));
        }

        public event Action<SFExpressInfoAck> EventOnSFExpressInfoAck;
        public event Action<SFExpressTaskListAck> EventOnSFExpressTaskListAck;
        public event Action<SFExpressTaskSlotStartAck> EventOnSFExpressTaskSlotStartAck;
        public event Action<SFExpressTaskSlotEndAck> EventOnSFExpressTaskSlotEndAck;
        public event Action<SFExpressRefreshAck> EventOnSFExpressRefreshAck;

        public void OnSFExpressInfoReq()
        {
            Send(new SFExpressInfoReq());
        }

        public void OnSFExpressTaskListReq(int infoIndex)
        {
            // infoIndex picks the entry the task list is for; the same index is used by the slot
            // start and end requests.
            Send(new SFExpressTaskListReq { InfoIndex = infoIndex });
        }

        public void OnSFExpressTaskSlotStartReq(int infoIndex, int taskId, List<ulong> cardInstanceIdList)
        {
            SFExpressTaskSlotStartReq req = new SFExpressTaskSlotStartReq { InfoIndex = infoIndex, TaskId = taskId };
            // The ids are copied into the request's own list, so later changes to the caller's
            // list do not alter the request.
            req.CardInstanceIdList.AddRange(cardInstanceIdList);
            Send(req);
        }

        public void OnSFExpressTaskSlotEndReq(int infoIndex)
        {
            Send(new SFExpressTaskSlotEndReq { InfoIndex = infoIndex });
        }

        public void OnSFExpressRefreshReq(bool isGoldRefresh)
        {
            // The flag is sent as given; the reply comes back through EventOnSFExpressRefreshAck.
            Send(new SFExpressRefreshReq { IsGoldRefresh = isGoldRefresh });
        }
    }
}
