namespace Quaterex.ProjectM.Protocol
{
    /// <summary>
    /// GuildCreateAck.Result when the server refuses a create; 0 is success. DailyCountError is the
    /// refusal for a VIP level under GuildCreateVIPNeed (the screen shows the VIP tip for it),
    /// BjCountError for a player level under GuildCreateLevelNeed.
    /// </summary>
    public enum GuildCreateResult
    {
        NameError = -1,
        NameLenghError = -2,
        DailyCountError = -3,
        BjCountError = -4,
        GoldCountError = -5,
        PlayerHaveGuildError = -6,
        NameIsOccupyingError = -7,
        CDError = -8,
    }

    /// <summary>
    /// ProGuildEventInfo.EventType: what the guild log entry tells of its member.
    /// </summary>
    public enum GuildEventType
    {
        Create = 1,
        Join = 2,
        Leave = 3,
        Fired = 4,
        SetCEO = 5,
        SetVP = 6,
        SetStaff = 7,
    }
}
