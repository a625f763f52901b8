/// <summary>
/// Lists build targets with explicit values zero through four.
/// </summary>
public enum BuildPlatform
{
    WebPlayer = 0,
    Standalones = 1,
    iPhone = 2,
    Android = 3,
    WP8 = 4,
}
