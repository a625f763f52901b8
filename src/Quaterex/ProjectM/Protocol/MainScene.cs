using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// Collects one time reward: the items for one of the pending rewards.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TimeRewardReq")]
    public class TimeRewardReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 is success, with the items given; -1 when no reward is pending.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TimeRewardAck")]
    public class TimeRewardAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private readonly List<ProDropItemInfo> _ItemList = new List<ProDropItemInfo>();

        [ProtoMember(2, Name = @"ItemList", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> ItemList
        {
            get { return _ItemList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The number of time rewards waiting; sent at login and when it changes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TimeRewardNumberNtf")]
    public class TimeRewardNumberNtf : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Number", DataFormat = DataFormat.TwosComplement)]
        public int Number { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The day's tasks with their progress, and the bonus boxes already opened; sent at login and
    /// whenever a task changes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DailyTaskInfoAck")]
    public class DailyTaskInfoAck : IExtensible
    {
        private readonly List<ProDailyTaskInfo> _TaskList = new List<ProDailyTaskInfo>();

        [ProtoMember(1, Name = @"TaskList", DataFormat = DataFormat.Default)]
        public List<ProDailyTaskInfo> TaskList
        {
            get { return _TaskList; }
        }

        private readonly List<int> _BonusBoxTakenList = new List<int>();

        [ProtoMember(2, Name = @"BonusBoxTakenList", DataFormat = DataFormat.TwosComplement)]
        public List<int> BonusBoxTakenList
        {
            get { return _BonusBoxTakenList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Collects the reward of one finished daily task, by its DailyTaskType.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DailyTaskSingleRewardReq")]
    public class DailyTaskSingleRewardReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"TaskType", DataFormat = DataFormat.TwosComplement)]
        public int TaskType { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with the items given; -1 for a task not finished, -2 for a reward already taken.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DailyTaskSingleRewardAck")]
    public class DailyTaskSingleRewardAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private readonly List<ProDropItemInfo> _DropItem = new List<ProDropItemInfo>();

        [ProtoMember(2, Name = @"DropItem", DataFormat = DataFormat.Default)]
        public List<ProDropItemInfo> DropItem
        {
            get { return _DropItem; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The answer to opening a daily bonus box (the box screen of this version sends no request).
    /// </summary>
    [Serializable, ProtoContract(Name = @"DailyTaskBonusBoxAck")]
    public class DailyTaskBonusBoxAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the sign-in state.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerSignInfoReq")]
    public class PlayerSignInfoReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The days signed this month and whether today is signed.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerSignInfoAck")]
    public class PlayerSignInfoAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"SignedDays", DataFormat = DataFormat.TwosComplement)]
        public int SignedDays { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"TodaySigned", DataFormat = DataFormat.Default)]
        public bool TodaySigned { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A new name; NeedItem spends a rename item (outside the new-player guide).
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerNameChangeReq")]
    public class PlayerNameChangeReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"NewName", DataFormat = DataFormat.Default)]
        public string NewName { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"NeedItem", DataFormat = DataFormat.Default)]
        public bool NeedItem { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with the name now held; -1 illegal name, -2 name in use, -3 no rename item, -4 too
    /// long.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerNameChangeAck")]
    public class PlayerNameChangeAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"NewName", DataFormat = DataFormat.Default)]
        public string NewName { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The guide step the player has finished.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserGuideReq")]
    public class UserGuideReq : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Step", DataFormat = DataFormat.TwosComplement)]
        public int Step { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Result 0 with the step the server now holds.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserGuideAck")]
    public class UserGuideAck : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Result", DataFormat = DataFormat.TwosComplement)]
        public int Result { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"Step", DataFormat = DataFormat.TwosComplement)]
        public int Step { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The announcements the main scene's ticker scrolls, in order.
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerAnnouncementNtf")]
    public class PlayerAnnouncementNtf : IExtensible
    {
        private readonly List<string> _AnnouncementList = new List<string>();

        [ProtoMember(1, Name = @"AnnouncementList", DataFormat = DataFormat.Default)]
        public List<string> AnnouncementList
        {
            get { return _AnnouncementList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The announcements shown once after login.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LoginAnnouncementNtf")]
    public class LoginAnnouncementNtf : IExtensible
    {
        private readonly List<ProLoginAnnouncementInfo> _AnnouncementList = new List<ProLoginAnnouncementInfo>();

        [ProtoMember(1, Name = @"AnnouncementList", DataFormat = DataFormat.Default)]
        public List<ProLoginAnnouncementInfo> AnnouncementList
        {
            get { return _AnnouncementList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// What the main scene shows beside the player's values: the team's fight power, whether the
    /// next recharge is the first, and the names of the red dots that are on (Mall, GameActivity,
    /// Decompose, PVP, PVEEvent, MainSceneFormationButton, MainSceneDaoChangButton, Mail).
    /// </summary>
    [Serializable, ProtoContract(Name = @"PlayerMainSceneInfoNtf")]
    public class PlayerMainSceneInfoNtf : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"FightPower", DataFormat = DataFormat.TwosComplement)]
        public int FightPower { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"IsNextRechargeFirstRecharge", DataFormat = DataFormat.Default)]
        public bool IsNextRechargeFirstRecharge { get; set; }

        private readonly List<string> _NewTagList = new List<string>();

        [ProtoMember(3, Name = @"NewTagList", DataFormat = DataFormat.Default)]
        public List<string> NewTagList
        {
            get { return _NewTagList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The server's clock (DateTime ticks) and when strength and energy last grew by one.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ServerTimeNtf")]
    public class ServerTimeNtf : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"ServerTime", DataFormat = DataFormat.TwosComplement)]
        public long ServerTime { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"StrengthRecoverTime", DataFormat = DataFormat.TwosComplement)]
        public long StrengthRecoverTime { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"EnergyRecoverTime", DataFormat = DataFormat.TwosComplement)]
        public long EnergyRecoverTime { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the mail list.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MailBriefInfoListReq")]
    public class MailBriefInfoListReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The mail list's answer. No file reads its fields yet.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MailBriefInfoListAck")]
    public class MailBriefInfoListAck : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the running activities.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GameActivityInfoReq")]
    public class GameActivityInfoReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The running activities' answer. No file reads its fields yet.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GameActivityInfoAck")]
    public class GameActivityInfoAck : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the mall.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MallInfoReq")]
    public class MallInfoReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The mall's answer. No file reads its fields yet.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MallInfoAck")]
    public class MallInfoAck : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the active instances open today.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ActiveInstanceReq")]
    public class ActiveInstanceReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The active instances open today.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ActiveInstanceAck")]
    public class ActiveInstanceAck : IExtensible
    {
        private readonly List<ProPVEActiveInstanceInfo> _InstanceList = new List<ProPVEActiveInstanceInfo>();

        [ProtoMember(1, Name = @"InstanceList", DataFormat = DataFormat.Default)]
        public List<ProPVEActiveInstanceInfo> InstanceList
        {
            get { return _InstanceList; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the Juxianzhuang event.
    /// </summary>
    [Serializable, ProtoContract(Name = @"JuxianzhuangActiveInfoReq")]
    public class JuxianzhuangActiveInfoReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The default event and the dynamic one; either may be absent.
    /// </summary>
    [Serializable, ProtoContract(Name = @"JuxianzhuangActiveInfoAck")]
    public class JuxianzhuangActiveInfoAck : IExtensible
    {
        [ProtoMember(1, IsRequired = false, Name = @"DefaultActive", DataFormat = DataFormat.Default)]
        public ProJuxianzhuangActiveInfo DefaultActive { get; set; }

        [ProtoMember(2, IsRequired = false, Name = @"DynamicActive", DataFormat = DataFormat.Default)]
        public ProJuxianzhuangActiveInfo DynamicActive { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Asks for the arena.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ArenaInfoReq")]
    public class ArenaInfoReq : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// The player's arena challenges left today.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ArenaInfoAck")]
    public class ArenaInfoAck : IExtensible
    {
        [ProtoMember(2, IsRequired = true, Name = @"ChallengeCount", DataFormat = DataFormat.TwosComplement)]
        public int ChallengeCount { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One daily task: its DailyTaskType, how far it is, and whether its reward was taken.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProDailyTaskInfo")]
    public class ProDailyTaskInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Type", DataFormat = DataFormat.TwosComplement)]
        public int Type { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"CurrentNum", DataFormat = DataFormat.TwosComplement)]
        public int CurrentNum { get; set; }

        [ProtoMember(3, IsRequired = true, Name = @"RewardTaken", DataFormat = DataFormat.Default)]
        public bool RewardTaken { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One login announcement.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProLoginAnnouncementInfo")]
    public class ProLoginAnnouncementInfo : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = @"Title", DataFormat = DataFormat.Default)]
        public string Title { get; set; }

        [ProtoMember(2, IsRequired = true, Name = @"Content", DataFormat = DataFormat.Default)]
        public string Content { get; set; }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One Juxianzhuang event. No file reads its fields yet.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ProJuxianzhuangActiveInfo")]
    public class ProJuxianzhuangActiveInfo : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
