/*
 * Asset bundling four animation clips for an enemy (idle, move, attack and die), all assigned in
 * the editor.
 */
using UnityEngine;

public class EnemyGroup : ScriptableObject {

	public EasyMotion2D.SpriteAnimationClip mIdle;

	public EasyMotion2D.SpriteAnimationClip mMove;

	public EasyMotion2D.SpriteAnimationClip mAttack;

	public EasyMotion2D.SpriteAnimationClip mDie;

}
