/*
 * Serializable pair of an effect object and its animation clip.
 */
using UnityEngine;

[System.Serializable]
public class CastingEffectConfig
{
    public GameObject effect;
    public AnimationClip animationClip;
}
