/*
 * Drives a projectile that flies along the x axis at a single target, hits it once and then
 * removes itself. Update runs Init once and then steps toward the target each frame. The arrow is
 * destroyed on contact, or as soon as the target no longer exists.
 */
using UnityEngine;

public class ArrowEnemyLogic : OOGameObject {
    /// <summary>
    /// Horizontal speed passed to MoveTowardX each frame.
    /// </summary>
    private int mMoveSpeed = 500;

    public GameObject mTarget;
    public int mAttack;
    
    bool mIsInit = false;
    UITexture Child_Texture;

    /// <summary>
    /// Runs once, from the first Update. It mirrors the child texture on x when the target starts
    /// to the left, so the art faces the direction of travel.
    /// </summary>
    private void Init()
    {
        if (mIsInit == false)
        {
            mIsInit = true;
            Child_Texture = transform.Find("Texture").GetComponent<UITexture>();

            if (mTarget)
            {
                if (mTarget.transform.localPosition.x < this.transform.localPosition.x)
                {
                    // Negating the current x scale flips the image but keeps its size, for example
                    // 64 becomes -64.
                    Child_Texture.transform.localScale = new Vector3(-Child_Texture.transform.localScale.x, Child_Texture.transform.localScale.y, Child_Texture.transform.localScale.z);
                }
            }
        }
    }
    // Use this for initialization
    void Start () {
	
	}

    

    void AttackOther(GameObject other)
    {
        mTarget.SendMessage("Attack", mAttack);
    }

    // Update is called once per frame
    void Update()
    {
        Init();

        // A destroyed target tests false here, so the arrow cleans itself up instead of flying on.
        if (mTarget)
        {
            MoveTowardX(mTarget, mMoveSpeed);
            // Contact needs only the x gap to be under 20 units, and the y gap is ignored. The hit
            // is sent before Destroy, which Unity defers to the end of the frame.
            if (GetDistanceABSX(mTarget) < 20)
            {
                AttackOther(mTarget);
                Destroy(this.gameObject);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
