using UnityEngine;

/// <summary>
/// Per-character set of attack and skill clips. Any clip left unassigned is null.
/// </summary>
[System.Serializable]
public class AnimationConfig
{
	public string name;
    
    /// <summary>
    /// Typed as Object, so any asset can be assigned here.
    /// </summary>
    public Object animator;

	public AnimationClip slash;          // 砍(近 - 不暴击)

	public AnimationClip slashCritical;  // 砍(近 - 暴击)

	public AnimationClip multiSlash;     // 砍(近 - 群)

	public AnimationClip shoot;          // 射(远 - 不暴击)

	public AnimationClip shootCritical;  // 射(远 - 暴击)

	public AnimationClip shootToSky;     // 射(远 - 射天)

	public AnimationClip castMagic;      // 魔法

	public AnimationClip heal;           // 治疗

	public AnimationClip charge;        // 蓄力普通攻击

	public AnimationClip PowerMeleeAttack;        // 强力近战普通攻击

	public AnimationClip PowerRangeAttack;        // 强力远程普通攻击

	public AnimationClip SlashTwice;  // 砍两次 
}
