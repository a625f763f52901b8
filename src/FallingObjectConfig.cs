/*
 * Serializable pair of a falling object's effect and clip.
 */
using UnityEngine;

[System.Serializable]
public class FallingObjectConfig
{
    public GameObject effect;
    public AnimationClip animationClip;
}
