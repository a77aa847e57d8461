/*
 * Asset bundling eight animation clips for a hero, one field per action, with two attack slots and
 * two skill slots. It holds no logic, only references assigned in the editor.
 */
using UnityEngine;

public class HeroGroup : ScriptableObject {

	public EasyMotion2D.SpriteAnimationClip mIdle;

	public EasyMotion2D.SpriteAnimationClip mMove;

	public EasyMotion2D.SpriteAnimationClip mAttack;

	public EasyMotion2D.SpriteAnimationClip mAttack2;

	public EasyMotion2D.SpriteAnimationClip mBeAttack;

	public EasyMotion2D.SpriteAnimationClip mDie;

	public EasyMotion2D.SpriteAnimationClip mSkill_1;

	public EasyMotion2D.SpriteAnimationClip mSkill_2;

}
