/// <summary>
/// Promotion tip panel of the guild detail screen; the screen only hides it.
/// </summary>
public class GuildMemberPromotionTipUIController : UIControllerBase
{
}
