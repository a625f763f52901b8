using Quaterex.ProjectM.Config;
using UnityEngine;

/// <summary>
/// A character's model on the field; the battle screen moves it to its fighter's place.
/// </summary>
public class PMCharacterController : MonoBehaviour
{
    /// <summary>
    /// The model's scale, which the labels over its head follow.
    /// </summary>
    public float CharacterModelScale = 1f;

    /// <summary>
    /// The shader the model is drawn with.
    /// </summary>
    public PMShaderManager.EShaderType ShaderType { get; private set; }

    /// <summary>
    /// The animation the model plays: a fight process type's name, or "Celebrate".
    /// </summary>
    public string PlayingAnimation { get; private set; }

    public void AddShaderTypeToModel(PMShaderManager.EShaderType shaderType)
    {
        ShaderType = shaderType;
    }

    public void ShowCelebrateAnimation()
    {
        PlayingAnimation = "Celebrate";
    }

    public void ShowAnimation(FightProcessType type)
    {
        PlayingAnimation = type.ToString();
    }
}
