/// <summary>
/// The game activity screen's view; this version holds only its tab kinds, by which the main
/// scene opens the screen.
/// </summary>
public class GameActivityUIController : UIControllerBase
{
    public enum ActivityType
    {
        FirstRecharge,
    }
}
