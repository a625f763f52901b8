using System;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The dao chang area beyond its info (PlayerContext.MainScene): the application, the
    /// challenge-count purchase and the fight check.
    /// </summary>
    public partial class PlayerContext
    {
        private void RegisterDaoChangHandlers()
        {
            Register<DaoChangApplicationAck>(OnDaoChangApplicationAck);
            Register<DaoChangChallengeCountPurchaseAck>(msg => Raise(EventOnDaoChangChallengeCountPurchaseAck, msg));
            Register<DaoChangPVPFightResultVerifyAck>(msg => Raise(EventOnDaoChangPVPFightResultVerifyAck, msg));
        }

        public event Action<DaoChangApplicationAck> EventOnDaoChangApplicationAck;
        public event Action<DaoChangChallengeCountPurchaseAck> EventOnDaoChangChallengeCountPurchaseAck;
        public event Action<DaoChangPVPFightResultVerifyAck> EventOnDaoChangPVPFightResultVerifyAck;

        public void OnDaoChangApplicationReq()
        {
            Send(new DaoChangApplicationReq());
        }

        public void OnDaoChangChallengeCountPurchaseReq()
        {
            Send(new DaoChangChallengeCountPurchaseReq());
        }

        public void OnDaoChangPVPFightResultVerifyReq(string userId)
        {
            Send(new DaoChangPVPFightResultVerifyReq { UserId = userId });
        }

        /// <summary>
        /// An accepted application is the player's at once (the main scene's dao chang button reads it).
        /// </summary>
        private void OnDaoChangApplicationAck(DaoChangApplicationAck ack)
        {
            if (ack.Result == 0)
            {
                clientDaoChangInfo.ApplicationFinished = true;
            }
            Raise(EventOnDaoChangApplicationAck, ack);
        }
    }
}
