/*
 * Pairs a card config with one of its kongfu link entries and resolves that card's icon resource
 * from its picture config.
 */
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;

namespace Quaterex.ProjectM.ClientLogicData
{
    public class ClientKongfuLinkInfo
    {
        public ClientKongfuLinkInfo(ConfCardInfo cardInfo, CardInfoKongfuLink link)
        {
            LinkedCard = cardInfo;
            ConfKongfuLink = link;
            // Uses IconRes, not the book icon, and leaves it null when no picture config exists.
            ConfCardPictureInfo pictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(LinkedCard.CardPictureId);
            if (pictureInfo != null)
            {
                LinkCardIconRes = pictureInfo.IconRes;
            }
        }
        public CardInfoKongfuLink ConfKongfuLink { get; private set; }
        public ConfCardInfo LinkedCard { get; private set; }
        public string LinkCardIconRes { get; private set; }
    }
}
