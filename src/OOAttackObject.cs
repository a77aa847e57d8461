/*
 * Base for objects with hit points and speeds; Attack subtracts the damage from mHP with no lower
 * bound.
 */
using UnityEngine;

public class OOAttacker
{
    float mHP;

    float mMoveSpeed;

    float mAttackSpeed;
}

public class OOAttackObject : OOGameObject
{
    public float mHP;

    public float mMoveSpeed;

    public float mAttackSpeed;

    public virtual void Attack(float attackValue)
    {
        mHP -= attackValue;
    }
}
