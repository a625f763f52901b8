using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// What the client knows of guilds: the guilds listed or found, the player's own guild (null
    /// when in none) and its log.
    /// </summary>
    public class GuildContext
    {
        public List<ProGuildBriefInfo> proGuildBriefInfoList = new List<ProGuildBriefInfo>();
        public ProGuildDetailInfo proGuildDetailInfo;
        public List<ProGuildEventInfo> proGuildEventList = new List<ProGuildEventInfo>();

        /// <summary>
        /// The member of the player's guild with that name, or null.
        /// </summary>
        public ProGuildMemberInfo GetMemberInfoByName(string name)
        {
            return proGuildDetailInfo == null ? null : proGuildDetailInfo.MemberList.Find(member => member.Name == name);
        }
    }

    /// <summary>
    /// Guild requests, acks and state.
    /// </summary>
    public partial class PlayerContext
    {
        public event Action<GuildInfoAck> EventOnGuildInfoAck;
        public event Action<GuildCreateAck> EventOnGuildCreateAck;
        public event Action<GuildSearchAck> EventOnGuildSearchAck;
        public event Action<GuildApplyAck> EventOnGuildApplyAck;
        public event Action<GuildEventAck> EventOnGuildEventAck;
        public event Action<GuildResignAck> EventOnGuildResignAck;
        public event Action<GuildPromotionAck> EventOnGuildPromotionAck;
        public event Action<GuildMemberObserveAck> EventOnGuildMemberObserveAck;

        private readonly GuildContext _guildCtx = new GuildContext();

        public GuildContext GuildCtx
        {
            get { return this._guildCtx; }
        }

        /// <summary>
        /// The experience the player has given to the guild; 0 when in none.
        /// </summary>
        public int guildContribute
        {
            get
            {
                ProGuildMemberInfo self = GuildCtx.GetMemberInfoByName(bjName);
                return self == null ? 0 : self.TotalProvideExp;
            }
        }

        /// <summary>
        /// The normal and big picture of a card (CardInfo, then CardPictureInfo); both null when
        /// either row is missing.
        /// </summary>
        public static void GetDetailIconPicFromCardID(int cardId, out string normalIcon, out string bigIcon)
        {
            normalIcon = null;
            bigIcon = null;
            ConfCardInfo card = LogicDataHelper.ConfigDataLoader.GetCardInfo(cardId);
            ConfCardPictureInfo picture = card == null ? null : LogicDataHelper.ConfigDataLoader.GetCardPictureInfo(card.CardPictureId);
            if (picture != null)
            {
                normalIcon = picture.NormalPicRes;
                bigIcon = picture.BigPicRes;
            }
        }

        public void OnGuildInfoReq()
        {
            Send(new GuildInfoReq());
        }

        public void OnGuildCreateReq(string guildName)
        {
            Send(new GuildCreateReq { GuildName = guildName });
        }

        public void OnGuildSearchReq(string strSearch)
        {
            Send(new GuildSearchReq { StrSearch = strSearch ?? string.Empty });
        }

        public void OnGuildApplyReq(string guildId)
        {
            Send(new GuildApplyReq { GuildId = guildId });
        }

        public void OnGuildEventReq()
        {
            Send(new GuildEventReq());
        }

        public void OnGuildResignReq()
        {
            Send(new GuildResignReq());
        }

        /// <summary>
        /// One of the four flags is set: the member becomes leader, vice leader or staff, or is fired.
        /// </summary>
        public void OnGuildPromotionReq(string memberUserId, bool setCEO, bool setVP, bool setStaff, bool fire)
        {
            Send(new GuildPromotionReq { MemberUserId = memberUserId, BSetCEO = setCEO, BSetVP = setVP, BSetStaff = setStaff, BFire = fire });
        }

        public void OnGuildMemberObserveReq(string memberUserId)
        {
            Send(new GuildMemberObserveReq { MemberUserId = memberUserId });
        }

        private void RegisterGuildHandlers()
        {
            Register<GuildInfoAck>(OnGuildInfoAck);
            Register<GuildCreateAck>(ack => OnGuildDetailAck(ack.Result, ack.DetailInfo, EventOnGuildCreateAck, ack));
            Register<GuildSearchAck>(OnGuildSearchAck);
            Register<GuildApplyAck>(ack => OnGuildDetailAck(ack.Result, ack.DetailInfo, EventOnGuildApplyAck, ack));
            Register<GuildEventAck>(OnGuildEventAck);
            Register<GuildResignAck>(OnGuildResignAck);
            Register<GuildPromotionAck>(ack => OnGuildDetailAck(ack.Result, ack.DetailInfo, EventOnGuildPromotionAck, ack));
            Register<GuildMemberObserveAck>(ack => Raise(EventOnGuildMemberObserveAck, ack));
        }

        private void OnGuildInfoAck(GuildInfoAck ack)
        {
            GuildCtx.proGuildBriefInfoList = ack.BriefList;
            GuildCtx.proGuildDetailInfo = ack.DetailInfo;
            Raise(EventOnGuildInfoAck, ack);
        }

        /// <summary>
        /// Create, apply and promotion: on success the player's guild is the one the ack sends.
        /// </summary>
        private void OnGuildDetailAck<T>(int result, ProGuildDetailInfo detailInfo, Action<T> evt, T ack)
        {
            if (result == 0 && detailInfo != null)
            {
                GuildCtx.proGuildDetailInfo = detailInfo;
            }
            Raise(evt, ack);
        }

        private void OnGuildSearchAck(GuildSearchAck ack)
        {
            GuildCtx.proGuildBriefInfoList = ack.BriefList;
            Raise(EventOnGuildSearchAck, ack);
        }

        private void OnGuildEventAck(GuildEventAck ack)
        {
            GuildCtx.proGuildEventList = ack.EventList;
            Raise(EventOnGuildEventAck, ack);
        }

        private void OnGuildResignAck(GuildResignAck ack)
        {
            if (ack.Result == 0)
            {
                GuildCtx.proGuildDetailInfo = null;
                GuildCtx.proGuildEventList = new List<ProGuildEventInfo>();
            }
            Raise(EventOnGuildResignAck, ack);
        }
    }
}
