using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

namespace Quaterex.ProjectM.Core
{
    /// <summary>
    /// The main scene area: time rewards, daily tasks, sign-in, rename, the user-guide step, the red
    /// dots, the announcements, the server's clock, and the requests the main scene's buttons send
    /// before opening a screen.
    /// </summary>
    public partial class PlayerContext
    {
        private void RegisterMainSceneHandlers()
        {
            Register<TimeRewardAck>(msg => Raise(EventOnTimeRewardAck, msg));
            Register<TimeRewardNumberNtf>(OnTimeRewardNumberNtf);
            Register<DailyTaskInfoAck>(OnDailyTaskInfoAck);
            Register<DailyTaskSingleRewardAck>(msg => Raise(EventOnDailyTaskSingleRewardAck, msg));
            Register<PlayerSignInfoAck>(OnPlayerSignInfoAck);
            Register<PlayerNameChangeAck>(msg => Raise(EventOnPlayerNameChangeAck, msg));
            Register<UserGuideAck>(OnUserGuideAck);
            Register<PlayerAnnouncementNtf>(OnPlayerAnnouncementNtf);
            Register<LoginAnnouncementNtf>(OnLoginAnnouncementNtf);
            Register<PlayerMainSceneInfoNtf>(OnPlayerMainSceneInfoNtf);
            Register<ServerTimeNtf>(OnServerTimeNtf);
            Register<MailBriefInfoListAck>(msg => Raise(EventOnMailBriefInfoListAck, msg));
            Register<GameActivityInfoAck>(msg => Raise(EventOnGameActivityInfoAck, msg));
            Register<MallInfoAck>(OnMallInfoAck);
            Register<ActiveInstanceAck>(msg => Raise(EventOnActiveInstanceAck, msg));
            Register<JuxianzhuangActiveInfoAck>(msg => Raise(EventOnJuXianZhuangActiveInfoAck, msg));
            Register<ArenaInfoAck>(msg => Raise(EventOnArenaInfoAck, msg));
            Register<DaoChangInfoAck>(OnDaoChangInfoAck);
        }

        #region Team card on show

        /// <summary>
        /// The battle-team slot whose card the main scene shows.
        /// </summary>
        public int CurrentSelectCardIndex { get; set; }

        public int GetBattleTeamFightingCurrCount()
        {
            return battleTeamCardList == null ? 0 : battleTeamCardList.Count;
        }

        /// <summary>
        /// One of the card's lines (TalkText) at random; null when it has none.
        /// </summary>
        public static string GetCardTalkText(ClientCardInfo card)
        {
            return GetRandomItem(card.ConfCardInfo.TalkText);
        }

        /// <summary>
        /// One of the card's voices (TalkAudio) at random; null when it has none.
        /// </summary>
        public static string GetCardTalkSound(ClientCardInfo card)
        {
            return GetRandomItem(card.ConfCardInfo.TalkAudio);
        }

        /// <summary>
        /// The animation of the card's normal attack (skill index -1) or of its active skill.
        /// </summary>
        public static FightProcessType GetCardFightProcessType(ClientCardInfo card, int skillIndex)
        {
            int skillId = skillIndex < 0 ? card.ConfCardInfo.NormalActiveSkillId : card.ConfCardInfo.ActiveSkillId;
            ConfActiveSkillInfo skill = LogicDataHelper.ConfigDataLoader.GetActiveSkillInfo(skillId);
            return skill == null ? FightProcessType.Invalid : skill.CastingProcessType;
        }

        private static string GetRandomItem(List<string> list)
        {
            return list.Count == 0 ? null : list[UnityEngine.Random.Range(0, list.Count)];
        }

        #endregion

        #region Time reward

        public event Action<TimeRewardAck> EventOnTimeRewardAck;
        public event Action<int> EventOnTimeRewardNumberNtf;

        /// <summary>
        /// Time rewards waiting; the main scene counts one down when it collects one.
        /// </summary>
        public int TimeRewardCount { get; set; }

        /// <summary>
        /// The team slots that show a time reward.
        /// </summary>
        public List<int> TimeRewardIndexList { get; set; }

        /// <summary>
        /// True when the card on show carries a time reward.
        /// </summary>
        public bool CheckTimeReward
        {
            get { return TimeRewardCount > 0 && TimeRewardIndexList != null && TimeRewardIndexList.Contains(CurrentSelectCardIndex); }
        }

        public void OnTimeRewardReq()
        {
            Send(new TimeRewardReq());
        }

        private void OnTimeRewardNumberNtf(TimeRewardNumberNtf ntf)
        {
            TimeRewardCount = ntf.Number;
            Raise(EventOnTimeRewardNumberNtf, ntf.Number);
        }

        #endregion

        #region Daily tasks

        public event Action EventOnDailyTaskInfoAck;
#pragma warning disable 67
        public event Action<DailyTaskBonusBoxAck> EventOnDailyTaskBonusBoxAck;
#pragma warning restore 67
        public event Action<DailyTaskSingleRewardAck> EventOnDailyTaskSingleRewardAck;

        private List<ProDailyTaskInfo> _dailyTaskInfoList = new List<ProDailyTaskInfo>();
        private List<int> _dailyTaskBonusBoxTakenList = new List<int>();

        public List<ProDailyTaskInfo> DailyTaskInfoList
        {
            get { return _dailyTaskInfoList; }
        }

        /// <summary>
        /// Daily tasks whose reward has been taken; the bonus boxes open by this count.
        /// </summary>
        public int GetDailyTaskFinishedCount()
        {
            return _dailyTaskInfoList.FindAll(task => task.RewardTaken).Count;
        }

        public bool IsDailyTaskBonusBoxTaken(int index)
        {
            return _dailyTaskBonusBoxTakenList.Contains(index);
        }

        public void OnDailyTaskSingleRewardReq(int taskType)
        {
            Send(new DailyTaskSingleRewardReq { TaskType = taskType });
        }

        /// <summary>
        /// A finished task whose reward is not taken, or a bonus box that can be opened.
        /// </summary>
        public bool HasNewTag_dailyTask()
        {
            foreach (ProDailyTaskInfo task in _dailyTaskInfoList)
            {
                ConfDailyTaskInfo conf = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo((DailyTaskType)task.Type);
                if (!task.RewardTaken && conf != null && task.CurrentNum >= conf.AchieveNum)
                {
                    return true;
                }
            }
            foreach (KeyValuePair<int, ConfDailyTaskBonusBox> box in GetDailyTaskBonusBoxes())
            {
                if (!IsDailyTaskBonusBoxTaken(box.Key) && GetDailyTaskFinishedCount() >= box.Value.AchieveNum)
                {
                    return true;
                }
            }
            return false;
        }

        private static IEnumerable<KeyValuePair<int, ConfDailyTaskBonusBox>> GetDailyTaskBonusBoxes()
        {
            ConfDailyTaskBonusBox box;
            for (int i = 0; (box = LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(i)) != null; i++)
            {
                yield return new KeyValuePair<int, ConfDailyTaskBonusBox>(i, box);
            }
        }

        private void OnDailyTaskInfoAck(DailyTaskInfoAck ack)
        {
            _dailyTaskInfoList = new List<ProDailyTaskInfo>(ack.TaskList);
            _dailyTaskBonusBoxTakenList = new List<int>(ack.BonusBoxTakenList);
            Raise(EventOnDailyTaskInfoAck);
        }

        #endregion

        #region Sign-in

        public event Action<PlayerSignInfoAck> EventOnSignInInfoAck;

        public bool TodaySigned { get; private set; }

        public void OnSignInReq()
        {
            Send(new PlayerSignInfoReq());
        }

        public bool HasNewTag_Sigin()
        {
            return !TodaySigned;
        }

        private void OnPlayerSignInfoAck(PlayerSignInfoAck ack)
        {
            TodaySigned = ack.TodaySigned;
            Raise(EventOnSignInInfoAck, ack);
        }

        #endregion

        #region Name and user guide

        public event Action<PlayerNameChangeAck> EventOnPlayerNameChangeAck;
        public event Action<UserGuideAck> EventOnUserGuideAck;

        public void OnPlayerNameChangeReq(string newName, bool needItem)
        {
            Send(new PlayerNameChangeReq { NewName = newName, NeedItem = needItem });
        }

        public void SetBjName(string name)
        {
            bjName = name;
        }

        public void OnUserGuideReq(int step)
        {
            Send(new UserGuideReq { Step = step });
        }

        private void OnUserGuideAck(UserGuideAck ack)
        {
            if (ack.Result == 0)
            {
                UserGuideCurrStep = ack.Step;
            }
            Raise(EventOnUserGuideAck, ack);
        }

        #endregion

        #region Announcements

        private List<string> _playerAnnouncements = new List<string>();
        private int _nextPlayerAnnouncement;

        /// <summary>
        /// The announcements to show once after login; canShowAnnouncement is set when there are any.
        /// </summary>
        public List<ProLoginAnnouncementInfo> proLoginAnnouncementInfo { get; private set; } = new List<ProLoginAnnouncementInfo>();

        public bool canShowAnnouncement { get; set; }

        /// <summary>
        /// The ticker's next text: the server's announcements in turn, or a client-only one from the
        /// announcement table when the server sent none.
        /// </summary>
        public string GetPlayerAnnouncement()
        {
            if (_playerAnnouncements.Count == 0)
            {
                return LogicDataHelper.ConfigDataLoader.GetClientOnlySystemAnnouncement();
            }
            _nextPlayerAnnouncement %= _playerAnnouncements.Count;
            return _playerAnnouncements[_nextPlayerAnnouncement++];
        }

        private void OnPlayerAnnouncementNtf(PlayerAnnouncementNtf ntf)
        {
            _playerAnnouncements = new List<string>(ntf.AnnouncementList);
            _nextPlayerAnnouncement = 0;
        }

        private void OnLoginAnnouncementNtf(LoginAnnouncementNtf ntf)
        {
            proLoginAnnouncementInfo = new List<ProLoginAnnouncementInfo>(ntf.AnnouncementList);
            canShowAnnouncement = proLoginAnnouncementInfo.Count > 0;
        }

        #endregion

        #region Fight power, first recharge and red dots

        public event Action EventOnMailStateUpdate;
#pragma warning disable 67
        public event Action EventOnNewMailReceiveNtf;
#pragma warning restore 67

        private readonly HashSet<string> _newTags = new HashSet<string>();

        public int fightPower { get; private set; }

        public bool IsNextRechargeFirstRecharge { get; private set; }

        public bool HasNewTag_Mall() { return _newTags.Contains("Mall"); }
        public bool HasNewTag_GameActivity() { return _newTags.Contains("GameActivity"); }
        public bool HasNewTag_Decompose() { return _newTags.Contains("Decompose"); }
        public bool HasNewTag_PVP() { return _newTags.Contains("PVP"); }
        public bool HasNewTag_PVEEvent() { return _newTags.Contains("PVEEvent"); }
        public bool HasNewTag_MainSceneFormationButton() { return _newTags.Contains("MainSceneFormationButton"); }
        public bool HasNewTag_MainSceneDaoChangButton() { return _newTags.Contains("MainSceneDaoChangButton"); }
        public bool HasNewTag_Mail() { return _newTags.Contains("Mail"); }

        private void OnPlayerMainSceneInfoNtf(PlayerMainSceneInfoNtf ntf)
        {
            fightPower = ntf.FightPower;
            IsNextRechargeFirstRecharge = ntf.IsNextRechargeFirstRecharge;
            _newTags.Clear();
            _newTags.UnionWith(ntf.NewTagList);
            Raise(EventOnPlayerInfoUpdate);
            Raise(EventOnMailStateUpdate);
        }

        #endregion

        #region Server time, strength and energy

        private TimeSpan _serverTimeOffset;
        private DateTime _strengthRecoverTime;
        private DateTime _energyRecoverTime;

        /// <summary>
        /// The server's clock: this machine's, moved by the whole seconds the server's clock was
        /// ahead of it when it last sent its time (the time the message took does not count).
        /// </summary>
        public DateTime CurrentServerTime
        {
            get { return DateTime.Now + _serverTimeOffset; }
        }

        /// <summary>
        /// When strength grows by one next; the current time when it is full.
        /// </summary>
        public DateTime GetStrengthIncTimeDateTime()
        {
            return GetIncTime(strength, strengthMax, _strengthRecoverTime, GetStrengthRecoverPeriod());
        }

        public DateTime GetStrengthFullTime()
        {
            return GetFullTime(strength, strengthMax, _strengthRecoverTime, GetStrengthRecoverPeriod());
        }

        public DateTime GetEnergyIncTimeDateTime()
        {
            return GetIncTime(energy, energyMax, _energyRecoverTime, GetEnergyRecoverPeriod());
        }

        public DateTime GetEnergyFullTime()
        {
            return GetFullTime(energy, energyMax, _energyRecoverTime, GetEnergyRecoverPeriod());
        }

        /// <summary>
        /// Strength grows by one every StrengthRecoverthPeriod hours.
        /// </summary>
        public static TimeSpan GetStrengthRecoverPeriod()
        {
            return TimeSpan.FromHours(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.StrengthRecoverthPeriod).Value);
        }

        /// <summary>
        /// Energy grows by one every EnergyRecoverthPeriod minutes.
        /// </summary>
        public static TimeSpan GetEnergyRecoverPeriod()
        {
            return TimeSpan.FromMinutes(LogicDataHelper.ConfigDataLoader.GetConfigableConst(ConfigableConstId.EnergyRecoverthPeriod).Value);
        }

        private DateTime GetIncTime(int curr, int max, DateTime recoverTime, TimeSpan period)
        {
            return curr >= max ? CurrentServerTime : recoverTime + period;
        }

        private DateTime GetFullTime(int curr, int max, DateTime recoverTime, TimeSpan period)
        {
            return curr >= max ? CurrentServerTime : recoverTime + new TimeSpan(period.Ticks * (max - curr));
        }

        private void OnServerTimeNtf(ServerTimeNtf ntf)
        {
            _serverTimeOffset = TimeSpan.FromSeconds(Math.Round((new DateTime(ntf.ServerTime) - DateTime.Now).TotalSeconds));
            _strengthRecoverTime = new DateTime(ntf.StrengthRecoverTime);
            _energyRecoverTime = new DateTime(ntf.EnergyRecoverTime);
        }

        #endregion

        #region Requests before a screen opens

        public event Action<MailBriefInfoListAck> EventOnMailBriefInfoListAck;
        public event Action<GameActivityInfoAck> EventOnGameActivityInfoAck;
        public event Action<ActiveInstanceAck> EventOnActiveInstanceAck;
        public event Action<JuxianzhuangActiveInfoAck> EventOnJuXianZhuangActiveInfoAck;
        public event Action<ArenaInfoAck> EventOnArenaInfoAck;
        public event Action<DaoChangInfoAck> EventOnDaoChangInfoAck;

        /// <summary>
        /// Null until the mall is first asked for.
        /// </summary>
        public MallInfoAck MallInfo { get; private set; }

        public event Action<MallInfoAck> EventOnMallInfoAck;

        /// <summary>
        /// The dao chang activity as the server last sent it.
        /// </summary>
        public ClientDaoChangActivity clientDaoChangInfo = new ClientDaoChangActivity();

        /// <summary>
        /// The kongfu fragments the kongfu-rob screen is opened with; no message of this version brings any.
        /// </summary>
        public List<ProDropItemInfo> clientKongfuFragmentList = new List<ProDropItemInfo>();

        public void OnMailBriefInfoListReq()
        {
            Send(new MailBriefInfoListReq());
        }

        public void OnGameActivityInfoReq()
        {
            Send(new GameActivityInfoReq());
        }

        public void OnMallInfoReq()
        {
            Send(new MallInfoReq());
        }

        public void OnActiveInstanceReq()
        {
            Send(new ActiveInstanceReq());
        }

        public void OnJuxianzhuangActiveInfoReq()
        {
            Send(new JuxianzhuangActiveInfoReq());
        }

        public void OnArenaInfoReq()
        {
            Send(new ArenaInfoReq());
        }

        public void OnDaoChangInfoReq()
        {
            Send(new DaoChangInfoReq());
        }

        private void OnMallInfoAck(MallInfoAck ack)
        {
            MallInfo = ack;
            Raise(EventOnMallInfoAck, ack);
        }

        private void OnDaoChangInfoAck(DaoChangInfoAck ack)
        {
            clientDaoChangInfo.State = (DaoChangActivityState)ack.State;
            clientDaoChangInfo.ApplicationFinished = ack.ApplicationFinished;
            Raise(EventOnDaoChangInfoAck, ack);
        }

        #endregion
    }
}
