/// <summary>
/// Lists damage outcomes; _NUM is nine, the count of members before it.
/// </summary>
public enum EDamageType
{
    eNone = 0,
    eOrdinary = 1,
    eHealing = 2,
    eCriticalStrike = 3,
    eHurtByActiveSkill = 4,
    ePoison = 5,
    eBlock = 6,
    eBlock_n_eCriticalStrike = 7,
    eDodge = 8,
    _NUM = 9,
}
