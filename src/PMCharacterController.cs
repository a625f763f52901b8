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
}
