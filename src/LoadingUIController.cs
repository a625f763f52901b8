/*
 * Rewinds every position and rotation tween under this object, inactive children included, to its
 * starting state when Reset is called.
 */
using UnityEngine;

public class LoadingUIController : MonoBehaviour
{
    public void Reset()
    {
        var tweens = GetComponentsInChildren<TweenPosition>(true);
        foreach (var tween in tweens)
        {
            tween.ResetToBeginning();
        }
        var rotations = GetComponentsInChildren<TweenRotation>(true);
        foreach (var rotation in rotations)
        {
            rotation.ResetToBeginning();
        }
    }
}
