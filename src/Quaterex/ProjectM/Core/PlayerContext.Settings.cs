/*
 * Sends a coupon code to the server as typed and raises the server's CouponExchangeAck unchanged
 * on EventOnCouponExchangeAck; no state is kept.
 */
using System;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The settings area: the coupon exchange.
    /// </summary>
    public partial class PlayerContext
    {
        private void RegisterSettingsHandlers()
        {
            Register<CouponExchangeAck>(msg => Raise(EventOnCouponExchangeAck, msg));
        }

        public event Action<CouponExchangeAck> EventOnCouponExchangeAck;

        public void OnCouponExchangeReq(string code)
        {
            Send(new CouponExchangeReq { Code = code });
        }
    }
}
