using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.Tasks
{
    /// <summary>
    /// The card info screen, as far as this version holds it: its layer and the way back, the return
    /// button running what its opener gave.
    /// </summary>
    public class CardInfoUITask : ReturnButtonUITask
    {
        public CardInfoUITask()
            : base(typeof(CardInfoUITask).Name)
        {
        }

        /// <summary>
        /// The card, the opener's button, what returning does, and the owned card with its list; only
        /// the return is used by this version.
        /// </summary>
        public void SetupOnStart(ConfCardInfo cardInfo, string srcButton, Action onReturn, ClientCardInfo clientCardInfo, List<ClientCardInfo> clientCardList)
        {
            _onReturn = onReturn;
        }
    }
}
