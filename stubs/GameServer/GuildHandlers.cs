// Stand-in for the game server: the guilds, their members and logs, and the guild requests.
using System;
using System.Collections.Generic;
using System.Linq;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Protocol;

namespace GameServer
{
    public class Guild
    {
        public string Id;
        public string Name;
        public int Level;
        public int Exp;
        public string Notice;
        public readonly List<ProGuildMemberInfo> Members = new List<ProGuildMemberInfo>();

        /// <summary>
        /// Newest first.
        /// </summary>
        public readonly List<ProGuildEventInfo> Events = new List<ProGuildEventInfo>();
    }

    /// <summary>
    /// The server's guilds: a few of other players at the start, and the ones the player creates.
    /// The player is the member whose UserId is the player's name. Titles: 1 leader, 2 vice leader,
    /// 3 staff; the guild's level gives its member cap (GuildLevelInfo.json).
    /// </summary>
    public class GuildHandlers
    {
        public const int TitleCEO = (int)GuildTitle.CEO;
        public const int TitleVP = (int)GuildTitle.VP;
        public const int TitleStaff = (int)GuildTitle.Staff;
        public const int GuildNameMaxLength = 12;

        /// <summary>
        /// Results other than 0 of apply, resign, promotion and observe.
        /// </summary>
        public const int ResultNotFound = -1;
        public const int ResultHaveGuild = -2;
        public const int ResultGuildFull = -3;
        public const int ResultNoRight = -4;
        public const int ResultVPFull = -5;

        public readonly List<Guild> Guilds = new List<Guild>();
        private readonly Server _server;
        private int _lastGuildId = 10000;

        private GuildHandlers(Server server)
        {
            this._server = server;
            AddNpcGuild("青云帮", 2, "慕容复", "王语嫣", "段誉");
            AddNpcGuild("天龙会", 1, "乔峰", "阿朱");
            AddNpcGuild("逍遥派", 1, "无崖子");
        }

        public static GuildHandlers Register(Server server)
        {
            GuildHandlers guilds = new GuildHandlers(server);
            server.HandleAfterLogin<GuildInfoReq>(guilds.OnGuildInfoReq);
            server.HandleAfterLogin<GuildCreateReq>(guilds.OnGuildCreateReq);
            server.HandleAfterLogin<GuildSearchReq>(guilds.OnGuildSearchReq);
            server.HandleAfterLogin<GuildApplyReq>(guilds.OnGuildApplyReq);
            server.HandleAfterLogin<GuildEventReq>(guilds.OnGuildEventReq);
            server.HandleAfterLogin<GuildResignReq>(guilds.OnGuildResignReq);
            server.HandleAfterLogin<GuildPromotionReq>(guilds.OnGuildPromotionReq);
            server.HandleAfterLogin<GuildMemberObserveReq>(guilds.OnGuildMemberObserveReq);
            return guilds;
        }

        /// <summary>
        /// The guild the member with that id is in, or null.
        /// </summary>
        public Guild FindGuildOf(string userId)
        {
            return Guilds.Find(guild => guild.Members.Exists(member => member.UserId == userId));
        }

        /// <summary>
        /// Adds a member (as staff unless a title is given) and logs it.
        /// </summary>
        public void Join(Guild guild, ProGuildMemberInfo member)
        {
            if (member.TitleId == 0)
            {
                member.TitleId = TitleStaff;
            }
            guild.Members.Add(member);
            AddEvent(guild, GuildEventType.Join, member.Name);
        }

        private void AddNpcGuild(string name, int level, params string[] memberNames)
        {
            Guild guild = new Guild { Id = (++_lastGuildId).ToString(), Name = name, Level = level, Notice = string.Empty };
            for (int i = 0; i < memberNames.Length; i++)
            {
                guild.Members.Add(new ProGuildMemberInfo
                {
                    UserId = "npc:" + memberNames[i], Name = memberNames[i], Level = (uint)(30 - i * 5),
                    TitleId = i == 0 ? TitleCEO : TitleStaff, FightPower = 3000 - i * 500, TotalProvideExp = 900 - i * 300,
                    SevenDayProvideExp = 90 - i * 30, LastOnlineTime = DateTime.Now.AddHours(-(i + 1) * 5).Ticks,
                    BattleTeamCardId = i % 2 + 1,
                });
            }
            guild.Exp = guild.Members.Sum(member => member.TotalProvideExp);
            Guilds.Add(guild);
        }

        private static void AddEvent(Guild guild, GuildEventType type, string memberName)
        {
            guild.Events.Insert(0, new ProGuildEventInfo { EventType = (int)type, MemberName = memberName, EventTime = DateTime.Now.Ticks });
        }

        private int GetMemberMax(int level)
        {
            ConfGuildLevelInfo levelInfo;
            return _server.Data.LoadTable<int, ConfGuildLevelInfo>("GuildLevelInfo.json").TryGetValue(level, out levelInfo) ? (int)levelInfo.MemberMax : 0;
        }

        /// <summary>
        /// The player as a member: level, the first card of the battle team, online now.
        /// </summary>
        private static ProGuildMemberInfo MakeMember(Player player)
        {
            ProCardInfo leader = player.Cards.Find(card => card.BattleTeamSlotIndex == 0);
            return new ProGuildMemberInfo
            {
                UserId = player.Name, Name = player.Name, Level = (uint)player.Level,
                BattleTeamCardId = leader == null ? 0 : leader.CardId, LastOnlineTime = DateTime.Now.Ticks,
            };
        }

        private ProGuildBriefInfo ToBriefInfo(Guild guild)
        {
            ProGuildMemberInfo ceo = guild.Members.Find(member => member.TitleId == TitleCEO);
            return new ProGuildBriefInfo
            {
                GuildId = guild.Id, GuildName = guild.Name, GuildLevel = guild.Level,
                GuildFightPower = guild.Members.Sum(member => member.FightPower),
                CEOName = ceo == null ? string.Empty : ceo.Name, CEOLevel = ceo == null ? 0 : ceo.Level,
                GuildMemberCount = guild.Members.Count, GuildMemberMax = GetMemberMax(guild.Level),
            };
        }

        /// <summary>
        /// The player, asking, is online now at its present level.
        /// </summary>
        private ProGuildDetailInfo ToDetailInfo(Guild guild)
        {
            if (guild == null)
            {
                return null;
            }
            ProGuildMemberInfo self = guild.Members.Find(member => member.UserId == _server.Player.Name);
            if (self != null)
            {
                self.Level = (uint)_server.Player.Level;
                self.LastOnlineTime = DateTime.Now.Ticks;
            }
            ProGuildDetailInfo detail = new ProGuildDetailInfo
            {
                GuildId = guild.Id, Name = guild.Name, Level = guild.Level, Exp = guild.Exp, Notice = guild.Notice,
                MemberCount = guild.Members.Count, MemberMax = GetMemberMax(guild.Level),
                TotalFightPower = guild.Members.Sum(member => member.FightPower),
            };
            detail.MemberList.AddRange(guild.Members);
            return detail;
        }

        private void OnGuildInfoReq(Session session, GuildInfoReq req)
        {
            Guild own = FindGuildOf(_server.Player.Name);
            GuildInfoAck ack = new GuildInfoAck { GuildId = own == null ? string.Empty : own.Id, DetailInfo = ToDetailInfo(own) };
            ack.BriefList.AddRange(Guilds.ConvertAll(ToBriefInfo));
            session.Send(ack);
        }

        /// <summary>
        /// The refusals in the order checked; on success the gold is taken and the player leads the
        /// new guild.
        /// </summary>
        private void OnGuildCreateReq(Session session, GuildCreateReq req)
        {
            Player player = _server.Player;
            string name = (req.GuildName ?? string.Empty).Trim();
            GuildCreateAck ack = new GuildCreateAck();
            if (name.Length == 0)
            {
                ack.Result = (int)GuildCreateResult.NameError;
            }
            else if (name.Length > GuildNameMaxLength)
            {
                ack.Result = (int)GuildCreateResult.NameLenghError;
            }
            else if (FindGuildOf(player.Name) != null)
            {
                ack.Result = (int)GuildCreateResult.PlayerHaveGuildError;
            }
            else if (player.Level < _server.Data.GetConst(ConfigableConstId.GuildCreateLevelNeed))
            {
                ack.Result = (int)GuildCreateResult.BjCountError;
            }
            else if (player.VIPLevel < _server.Data.GetConst(ConfigableConstId.GuildCreateVIPNeed))
            {
                ack.Result = (int)GuildCreateResult.DailyCountError;
            }
            else if (player.GoldMoney < _server.Data.GetConst(ConfigableConstId.GuildCreateCost))
            {
                ack.Result = (int)GuildCreateResult.GoldCountError;
            }
            else if (Guilds.Exists(guild => guild.Name == name))
            {
                ack.Result = (int)GuildCreateResult.NameIsOccupyingError;
            }
            else
            {
                player.GoldMoney -= _server.Data.GetConst(ConfigableConstId.GuildCreateCost);
                Guild guild = new Guild { Id = (++_lastGuildId).ToString(), Name = name, Level = 1, Notice = string.Empty };
                ProGuildMemberInfo member = MakeMember(player);
                member.TitleId = TitleCEO;
                guild.Members.Add(member);
                AddEvent(guild, GuildEventType.Create, player.Name);
                Guilds.Add(guild);
                ack.DetailInfo = ToDetailInfo(guild);
                session.Send(player.ToInfoNtf());
            }
            session.Send(ack);
        }

        /// <summary>
        /// The guilds whose name holds the text, or whose id it is; all for an empty text.
        /// </summary>
        private void OnGuildSearchReq(Session session, GuildSearchReq req)
        {
            string text = (req.StrSearch ?? string.Empty).Trim();
            GuildSearchAck ack = new GuildSearchAck();
            ack.BriefList.AddRange(Guilds.FindAll(guild => guild.Name.Contains(text) || guild.Id == text).ConvertAll(ToBriefInfo));
            session.Send(ack);
        }

        private void OnGuildApplyReq(Session session, GuildApplyReq req)
        {
            Player player = _server.Player;
            Guild guild = Guilds.Find(g => g.Id == req.GuildId);
            GuildApplyAck ack = new GuildApplyAck();
            if (guild == null)
            {
                ack.Result = ResultNotFound;
            }
            else if (FindGuildOf(player.Name) != null)
            {
                ack.Result = ResultHaveGuild;
            }
            else if (guild.Members.Count >= GetMemberMax(guild.Level))
            {
                ack.Result = ResultGuildFull;
            }
            else
            {
                Join(guild, MakeMember(player));
                ack.DetailInfo = ToDetailInfo(guild);
            }
            session.Send(ack);
        }

        private void OnGuildEventReq(Session session, GuildEventReq req)
        {
            Guild guild = FindGuildOf(_server.Player.Name);
            GuildEventAck ack = new GuildEventAck();
            if (guild != null)
            {
                ack.EventList.AddRange(guild.Events);
            }
            session.Send(ack);
        }

        /// <summary>
        /// The player leaves; a leaving leader ends the guild.
        /// </summary>
        private void OnGuildResignReq(Session session, GuildResignReq req)
        {
            Guild guild = FindGuildOf(_server.Player.Name);
            GuildResignAck ack = new GuildResignAck();
            if (guild == null)
            {
                ack.Result = ResultNotFound;
            }
            else
            {
                ProGuildMemberInfo self = guild.Members.Find(member => member.UserId == _server.Player.Name);
                guild.Members.Remove(self);
                AddEvent(guild, GuildEventType.Leave, self.Name);
                if (self.TitleId == TitleCEO)
                {
                    Guilds.Remove(guild);
                }
            }
            session.Send(ack);
        }

        /// <summary>
        /// The leader makes another member leader (stepping down to staff), vice leader (up to
        /// GuildMaxVPNum of them) or staff, or fires them; a vice leader may fire staff.
        /// </summary>
        private void OnGuildPromotionReq(Session session, GuildPromotionReq req)
        {
            Guild guild = FindGuildOf(_server.Player.Name);
            ProGuildMemberInfo self = guild == null ? null : guild.Members.Find(member => member.UserId == _server.Player.Name);
            ProGuildMemberInfo target = guild == null ? null : guild.Members.Find(member => member.UserId == req.MemberUserId);
            GuildPromotionAck ack = new GuildPromotionAck();
            bool isCEO = self != null && self.TitleId == TitleCEO;
            if (target == null || target == self)
            {
                ack.Result = ResultNotFound;
            }
            else if (req.BFire && (isCEO || (self.TitleId == TitleVP && target.TitleId == TitleStaff)))
            {
                guild.Members.Remove(target);
                AddEvent(guild, GuildEventType.Fired, target.Name);
            }
            else if (!isCEO || req.BFire)
            {
                ack.Result = ResultNoRight;
            }
            else if (req.BSetCEO)
            {
                target.TitleId = TitleCEO;
                self.TitleId = TitleStaff;
                AddEvent(guild, GuildEventType.SetCEO, target.Name);
            }
            else if (req.BSetVP && guild.Members.FindAll(member => member.TitleId == TitleVP).Count >= _server.Data.GetConst(ConfigableConstId.GuildMaxVPNum))
            {
                ack.Result = ResultVPFull;
            }
            else if (req.BSetVP || req.BSetStaff)
            {
                target.TitleId = req.BSetVP ? TitleVP : TitleStaff;
                AddEvent(guild, req.BSetVP ? GuildEventType.SetVP : GuildEventType.SetStaff, target.Name);
            }
            else
            {
                ack.Result = ResultNoRight;
            }
            if (ack.Result == 0)
            {
                ack.DetailInfo = ToDetailInfo(guild);
            }
            session.Send(ack);
        }

        /// <summary>
        /// A member of the player's guild: one slot per card of the team. The player's team is its
        /// battle team; another member's team is the card it shows.
        /// </summary>
        private void OnGuildMemberObserveReq(Session session, GuildMemberObserveReq req)
        {
            Guild guild = FindGuildOf(_server.Player.Name);
            ProGuildMemberInfo target = guild == null ? null : guild.Members.Find(member => member.UserId == req.MemberUserId);
            GuildMemberObserveAck ack = new GuildMemberObserveAck();
            if (target == null)
            {
                ack.Result = ResultNotFound;
            }
            else
            {
                int slots = target.UserId == _server.Player.Name ? _server.Player.GetTeamCards().Count : 1;
                for (int i = 0; i < slots; i++)
                {
                    ack.MemberBattleTeam.Add(new ProBattleSlotInfo());
                }
            }
            session.Send(ack);
        }
    }
}
