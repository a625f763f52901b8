/*
 * Wraps an equipment instance for the client. It is built from a server message or from another
 * client copy. Display stats, costs and eligibility are derived from the equip's config row, its
 * growth template, its enhance level and optional reform bonuses. The check methods return small
 * integer codes, and the matching reason methods turn those codes into string-table text, so both
 * sides must agree on the code values. A static cache maps an equip id to the cards whose config
 * links that equip, and it is filled lazily on first request. Fragment and link types alongside
 * carry config-backed counts and a linked card's icon resource.
 */
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.ClientLogicData;

namespace Quaterex.ProjectM.ClientLogicData
{
    public class ClientEquipInfo : EquipInfo
    {
        /// <summary>
        /// IsEquip and OwnerCard are plain public fields that callers assign; IsEquiped and
        /// GetOwner only read them back.
        /// </summary>
        public bool IsEquip;
        public ClientCardInfo OwnerCard;

        /// <summary>
        /// Copies another client equip field by field. ReformInfo is rebuilt as a fresh object, so
        /// the two instances never share reform values, and it stays null when the source has none.
        /// </summary>
        public ClientEquipInfo(ClientEquipInfo equip)
            : base(equip.InstanceId, equip.EquipId, equip.EnhanceLevel, null)
        {
            this.EnhanceGameMoney = equip.EnhanceGameMoney;
            this.ReformCount = equip.ReformCount;
            if (equip.ReformInfo != null)
            {
                this.ReformInfo = new EquipReformPropertyInfo();
                this.ReformInfo.HP = equip.ReformInfo.HP;
                this.ReformInfo.Attack = equip.ReformInfo.Attack;
                this.ReformInfo.DamageRecvAdd = equip.ReformInfo.DamageRecvAdd;
                this.ReformInfo.DamageAdd = equip.ReformInfo.DamageAdd;
            }
            // Both constructors point ServerEquip at the new instance itself, not at the source it
            // was copied from.
            this.ServerEquip = this;
        }

        /// <summary>
        /// Builds from the protocol message with the same steps as the copy constructor. A missing
        /// reform block leaves ReformInfo null, which the stat methods treat as a zero bonus.
        /// </summary>
        public ClientEquipInfo(ProEquipInfo proInfo)
            : base(proInfo.InstanceId, proInfo.EquipId, proInfo.EnhanceLevel, null)
        {
            this.EnhanceGameMoney = proInfo.EnhanceGameMoney;
            this.ReformCount = proInfo.ReformCount;
            if (proInfo.ReformInfo != null)
            {
                this.ReformInfo = new EquipReformPropertyInfo();
                this.ReformInfo.HP = proInfo.ReformInfo.HP;
                this.ReformInfo.Attack = proInfo.ReformInfo.Attack;
                this.ReformInfo.DamageRecvAdd = proInfo.ReformInfo.DamageRecvAdd;
                this.ReformInfo.DamageAdd = proInfo.ReformInfo.DamageAdd;
            }
            this.ServerEquip = this;
        }

        //利用本字典进行数据缓存
        static Dictionary<int, List<ClientEquipLinkInfo>> EquipLinkMap = new Dictionary<int, List<ClientEquipLinkInfo>>();

        public bool IsEquiped()
        {
            return IsEquip;
        }

        public ClientCardInfo GetOwner()
        {
            return OwnerCard;
        }

        /// <summary>
        /// Maps the config sub type to string-table text; any sub type other than the three listed
        /// returns null, so callers must handle that.
        /// </summary>
        internal string GetTypeName()
        {
            switch (ConfEquipInfo.SubType)
            {
                case EquipSubType.Weapon:
                    return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Weapon", "ST:Weapon").Value;
                case EquipSubType.Armor:
                    return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Armor", "ST:Armor").Value;
                case EquipSubType.Jewelry:
                    return LogicDataHelper.ConfigDataLoader.GetStringTableInfo("Jewelry", "ST:Jewelry").Value;
                default:
                    return null;
            }
        }

        //公式的各种：配置表+强化的倍率
        public int GetPropertiesByIdForNextEnhanceLevel(PropertiesId propertiesId)
        {
            int value = 0;
            // Previews a stat one enhance level ahead. HP and attack are the config base plus
            // growth times the next level, plus any reform bonus; the damage stats have no growth
            // term and come only from reform. Example: base HP 100, growth 10 and level 4 give 100
            // + 10*5 = 150, and reform HP 7 makes it 157.
            uint nextEnhanceLevel = EnhanceLevel + 1;
            switch (propertiesId)
            {
                case PropertiesId.HPAdd:
                    value = ConfEquipInfo.InitPropertiesHP + GrowsTemplateConf.PropertiesHPGrows * (int)nextEnhanceLevel;
                    if (ReformInfo != null)
                    {
                        value += ReformInfo.HP;
                    }
                    break;
                case PropertiesId.AttackAdd:
                    value = ConfEquipInfo.InitPropertiesAttack + GrowsTemplateConf.PropertiesAttackGrows * (int)nextEnhanceLevel;
                    if (ReformInfo != null)
                    {
                        value += ReformInfo.Attack;
                    }
                    break;
                case PropertiesId.DamageRecvAdd:
                    value = 0;
                    if (ReformInfo != null)
                    {
                        value += ReformInfo.DamageRecvAdd;
                    }
                    break;
                case PropertiesId.DamageAdd:
                    value = 0;
                    if (ReformInfo != null)
                    {
                        value += ReformInfo.DamageAdd;
                    }
                    break;
            }

            // Property ids outside the four handled ones fall through and return 0.
            return value;
        }

        public int GetEnhanceCost()
        {
            // The cost row is looked up by the current enhance level, and its money list is
            // indexed by star, counting from one: a 3-star equip needs at least three entries and
            // gets GameMoney[2]. A missing row or a list shorter than the star count yields 0.
            ConfEquipEnhanceCost enhanceCost = LogicDataHelper.ConfigDataLoader.GetEquipEnhanceCost((int)EnhanceLevel);
            if (enhanceCost != null && enhanceCost.GameMoney.Count >= Star)
            {
                return enhanceCost.GameMoney[Star - 1];
            }

            return 0;
        }

        public int GetPropertiesByIdForWithOutReform(PropertiesId propertiesId)
        {
            // Uses the same base-plus-growth formula as the preview, but at the current level and
            // with reform ignored, so the two damage stats are always 0 here.
            int value = 0;
            switch (propertiesId)
            {
                case PropertiesId.HPAdd:
                    value = ConfEquipInfo.InitPropertiesHP + GrowsTemplateConf.PropertiesHPGrows * (int)EnhanceLevel;
                    break;
                case PropertiesId.AttackAdd:
                    value = ConfEquipInfo.InitPropertiesAttack + GrowsTemplateConf.PropertiesAttackGrows * (int)EnhanceLevel;
                    break;
                case PropertiesId.DamageRecvAdd:
                    break;
                case PropertiesId.DamageAdd:
                    break;
            }

            return value;
        }

        public int GetPropertiesByIdForOnlyReform(PropertiesId propertiesId)
        {
            int value = 0;
            // Returns only the reform bonus; with no reform data every stat is 0.
            if (ReformInfo == null)
            {
                return 0;
            }
            switch (propertiesId)
            {
                case PropertiesId.HPAdd:
                    value += ReformInfo.HP;
                    break;
                case PropertiesId.AttackAdd:
                    value += ReformInfo.Attack;
                    break;
                case PropertiesId.DamageRecvAdd:
                    value += ReformInfo.DamageRecvAdd;
                    break;
                case PropertiesId.DamageAdd:
                    value += ReformInfo.DamageAdd;
                    break;
            }

            return value;
        }

        public int GetMaxPropertiesByIdForReform(PropertiesId propertiesId)
        {
            int value = 0;
            // Reform bonus caps come from the equip's reform template: a base plus one growth step
            // per completed interval of enhance levels, with integer division truncating. Example:
            // level 7 with interval 3 gives 2 growths, so the HP cap is HPMaxInit + 2*HPMaxGrows.
            // No template means every cap is 0.
            ConfEquipReformTemplate propertiesConf = LogicDataHelper.ConfigDataLoader.GetEquipReformTemplate(ConfEquipInfo.ReformTemplateId);
            if (propertiesConf == null)
            {
                return 0;
            }

            //强化等级/GrowupInterval得到的整数即为成长次数
            int growTimes = (int)EnhanceLevel / propertiesConf.GrowupInterval;
            switch (propertiesId)
            {
                case PropertiesId.HPAdd:
                    value += propertiesConf.HPMaxInit + propertiesConf.HPMaxGrows * growTimes;
                    break;
                case PropertiesId.AttackAdd:
                    value += propertiesConf.AttackMaxInit + propertiesConf.AttackMaxGrows * growTimes;
                    break;
                case PropertiesId.DamageRecvAdd:
                    value += propertiesConf.DamageRecvAddMaxInit + propertiesConf.DamageRecvAddMaxGrows * growTimes;
                    break;
                case PropertiesId.DamageAdd:
                    value += propertiesConf.DamageAddMaxInit + propertiesConf.DamageAddMaxGrows * growTimes;
                    break;
            }

            return value;
        }

        public int CheckEnhanceable()
        {
            int cost = GetEnhanceCost();

            PlayerContext context = GameClient.instance.playerContext;
            // Returns 0 when enhancing is allowed, 1 when the enhance level has reached twice the
            // player's bjLevel, and 2 when game money is below the cost. The level check wins when
            // both fail. Example: bjLevel 5 caps the level at 10, so at level 10 it returns 1
            // whatever the money.
            if (EnhanceLevel >= context.bjLevel * 2)
            {
                return 1; 
            }
            else if (cost > context.gameMoney)
            {
                return 2;
            }

            return 0;
        }

        public string GetReasonFormCheckEnhanceable(int retOfCheckEnhanceable)
        {
            string reason = string.Empty;
            // Turns a CheckEnhanceable code into text; 0 or an unknown code gives an empty string.
            switch (retOfCheckEnhanceable)
            {
                case 1:
                    reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedHigherBjLevel", string.Empty).Value;
                    break;
                case 2:
                    reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGameMoney", string.Empty).Value;
                    break;
            }
            return reason;
        }

        public int CheckReformable(int reformCount, bool isAdvance)
        {

            //锻造时需要花费修理石：
            int reformNeedItemId = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.EquipReformNeedItemId).Value;
            int needCount = 0;
            int needMoney = 0;
            
            PlayerContext context = GameClient.instance.playerContext;
            if (isAdvance)
            {
                // Advanced reform costs both the item and gold, each scaling linearly with
                // reformCount. Example: 5 reforms at 2 items each need 10 items.
                needCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.AdvancedEquipReformNeedItemNum).Value * reformCount;
                needMoney = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.AdvancedEquipReformGoldMoney).Value * reformCount;
            }
            else
            {
                // Normal reform costs items only; needMoney stays 0, so the gold check below is
                // skipped.
                needCount = LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.NormalEquipReformNeedItemNum).Value * reformCount;
            }
        
            // The checks run in order: gold, then items, then stat caps, so the first failing one
            // decides the code. A zero requirement never fails.
            if (needMoney > 0 && needMoney > context.goldMoney)
            {
                return 1;     //缺少钻石
            }
            else if (needCount > 0 && needCount > context.GetItemCountById(reformNeedItemId))
            {
                return 2;         //缺少修理石
            }

            //判断当前的属性是否已经最大了
            ConfEquipReformTemplate propertiesConf = LogicDataHelper.ConfigDataLoader.GetEquipReformTemplate(ConfEquipInfo.ReformTemplateId);
            // A missing template also returns 3, the same code as full caps, so the caller shows
            // the max-value message.
            if (propertiesConf == null)
            {
                return 3;
            }

            //强化等级/GrowupInterval得到的整数即为成长次数
            int growTimes = (int)EnhanceLevel / propertiesConf.GrowupInterval;
            int hpMax = propertiesConf.HPMaxInit + propertiesConf.HPMaxGrows * growTimes;
            int attackMax = propertiesConf.AttackMaxInit + propertiesConf.AttackMaxGrows * growTimes;
            int damageRecvAddMax = propertiesConf.DamageRecvAddMaxInit + propertiesConf.DamageRecvAddMaxGrows * growTimes;
            int damageAddMax = propertiesConf.DamageAddMaxInit + propertiesConf.DamageAddMaxGrows * growTimes;
            
           
            // Code 3 needs all four reform stats to equal their caps exactly. With no reform data
            // nothing counts as capped, so the result is 0.
            if (ReformInfo != null
                && ReformInfo.Attack == attackMax && ReformInfo.HP == hpMax
                && ReformInfo.DamageRecvAdd == damageRecvAddMax && ReformInfo.DamageAdd == damageAddMax)
            {
                return 3; //目前的属性等于上限了，是否锻造需要玩家来选择
            }
            return 0;

        }

        public string GetReasonFromCheckReformable(int retOfCheckReformable)
        {
            string reason = string.Empty;
            // Codes match CheckReformable: 1 is gold, 2 is the reform item and 3 is stats at cap.
            // Anything else gives an empty string.
            switch (retOfCheckReformable)
            {
                case 1:
                    reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreGoldMoney", string.Empty).Value;
                    break;
                case 2:
                    reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_NeedMoreXiliangShi", string.Empty).Value;
                    break;
                case 3:
                    reason = LogicDataHelper.ConfigDataLoader.GetStringTableInfo("EquipInfoUI_MaxReformValue", string.Empty).Value;
                    break;
            }
            return reason;
        }


        //获得此装备数据所关联的卡牌列表数据
        public static List<ClientEquipLinkInfo> GetLinkList(int equipId)
        {
            // On the first request for an id, this scans every card config and collects one link
            // per card that names this equip. The break stops a card from being added twice even
            // if it lists the equip more than once. The result is stored even when empty, so later
            // calls skip the scan and return the same list instance, which means changes made by
            // one caller show up for every caller.
            if (!EquipLinkMap.ContainsKey(equipId))
            {
                Dictionary<int, ConfCardInfo> cardInfoMap = LogicDataHelper.ConfigDataLoader.GetCardInfoMap();
                List<ClientEquipLinkInfo> resultList = new List<ClientEquipLinkInfo>();
                foreach (KeyValuePair<int, ConfCardInfo> kv in cardInfoMap)
                {
                    List<CardInfoEquipLink> linkInfos = kv.Value.EquipLink;
                    foreach (CardInfoEquipLink link in linkInfos)
                    {
                        if (link.EquipId == equipId)
                        {
                            ClientEquipLinkInfo linkInfo = new ClientEquipLinkInfo(kv.Value, link);
                            resultList.Add(linkInfo);
                            break;
                        }
                    }
                }
                EquipLinkMap.Add(equipId, resultList);

                return resultList;
            }
            return EquipLinkMap[equipId];
        }


        #region Properties
        public uint EnhanceGameMoney { get; set; } //强化投入的游戏币总数
        public uint ReformCount { get; set; } //锻造的次数
        public int Star { get { return ConfEquipInfo.Star; } }
        public int SubStar { get { return ConfEquipInfo.SubStar; } }
        public EquipSubType EquipType { get { return ConfEquipInfo.SubType; } }
        /// <summary>
        /// Sell price is the config price plus all game money put into enhancing, e.g. 200 + 1500 =
        /// 1700.
        /// </summary>
        public int SellMoney { get { return (int)(ConfEquipInfo.Price + EnhanceGameMoney); } }
        #endregion
    }


    //装备碎片的结构信息
    public class ClientEquipFragmentInfo
    {
        public ClientEquipFragmentInfo(ProEquipFragmentInfo proInfo)
        {
            // Looks up the config row by the server's equip id; CurrCount starts at the collected
            // count.
            this.ConfEquipInfo = LogicDataHelper.ConfigDataLoader.GetEquipInfo(proInfo.EquipId);
            this.EquipId = proInfo.EquipId;
            this.CurrCount = proInfo.CollectCount;
        }

        public ClientEquipFragmentInfo(ConfEquip equipInfo)
        {
            // Takes the config row directly and starts with nothing collected.
            this.ConfEquipInfo = equipInfo;
            this.EquipId = equipInfo.ID;
            this.CurrCount = 0;
        }

        public ConfEquip ConfEquipInfo { get; private set; }

        public int EquipId { get; private set; }

        public uint CurrCount { get; set; }

        public int CombineCount { get { return (int)ConfEquipInfo.CombineCount; } }

        public int Star { get { return ConfEquipInfo.Star; } }
        public int SubStar { get { return ConfEquipInfo.SubStar; } }

        internal bool IsCombineable()
        {
            // Combinable once the collected count reaches the config combine count; an equal count
            // qualifies.
            return CurrCount >= CombineCount;
        }
    }

    public class ClientEquipLinkInfo
    {
        public ClientEquipLinkInfo(ConfCardInfo cardInfo,CardInfoEquipLink link)
        {
            LinkedCard = cardInfo;
            ConfEquipLink = link;
            // Uses the book icon variant; LinkCardIconRes stays null when the card's picture
            // config is missing.
            ConfCardPictureInfo pictureInfo = LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(LinkedCard.CardPictureId);
            if (pictureInfo != null)
            {
                LinkCardIconRes = pictureInfo.BookIconRes;
            }
        }
        public CardInfoEquipLink ConfEquipLink { get; private set; }
        public ConfCardInfo LinkedCard { get; private set; }
        public string LinkCardIconRes { get; private set; }
    }
    
}
