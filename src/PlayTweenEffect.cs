using UnityEngine;

/// <summary>
/// Plays the tweens on its object: Resume starts them from their beginning, Reset puts them back
/// there and stops them.
/// </summary>
public class PlayTweenEffect : MonoBehaviour
{
    public void Resume()
    {
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.ResetToBeginning();
            tween.enabled = true;
            tween.PlayForward();
        }
    }

    public void Reset()
    {
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.ResetToBeginning();
            tween.enabled = false;
        }
    }
}
