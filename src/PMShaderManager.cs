/// <summary>
/// The shader kinds a character model is drawn with.
/// </summary>
public class PMShaderManager
{
    public enum EShaderType
    {
        Show,
    }
}
