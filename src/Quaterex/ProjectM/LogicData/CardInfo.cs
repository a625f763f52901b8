using Quaterex.ProjectM.Config;

namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// A card with its design rows. Throws when the card or its avatar has no row, so later lookups
    /// can use both without null checks.
    /// </summary>
    public class CardInfo
    {
        public CardInfo(int cardId)
        {
            this.ConfCardInfo = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId);
            if (this.ConfCardInfo == null)
            {
                throw new InvalidConfIdException("Invalid CardId", cardId);
            }
            this.ConfAvatarInfo = LogicDataHelper.ConfigDataLoader.GetAvatarInfo(this.ConfCardInfo.AvatarInfoId);
            if (this.ConfAvatarInfo == null)
            {
                throw new InvalidConfIdException("Invalid AvatarInfoId", this.ConfCardInfo.AvatarInfoId);
            }
            this.CardId = cardId;
        }

        public int CardId { get; private set; }

        public ConfCardInfo ConfCardInfo { get; private set; }

        public ConfAvatarInfo ConfAvatarInfo { get; private set; }
    }
}
