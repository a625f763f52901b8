/// <summary>
/// Notice panel of the guild detail screen; the screen shows and hides it.
/// </summary>
public class GuildAnnouncementChangeUIController : UIControllerBase
{
}
