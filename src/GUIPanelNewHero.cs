/*
 * Presents a newly obtained hero. Init registers the idle clips as Hero_1, Hero_2 and so on in
 * array order, so ShowHero(n) plays Animation_Idle[n - 1], then applies the avatar and the
 * localized name and moves the panel into view. Releasing the left mouse button while the panel is
 * active calls HideHero, which parks the panel at (999, 999) and deactivates it. mIsShow stops
 * repeated show or hide calls.
 */
using UnityEngine;
using EasyMotion2D;

public class GUIPanelNewHero : MonoBehaviour {

    public UILabel Label_Title;
    public UILabel Label_Name;

    public SpriteAnimation mAnimationHero;
    public SpriteAnimationClip[] Animation_Idle;

    public Transform Texture_Light;

    bool mIsShow;
    bool mIsInit;

    void Start()
    {
        Init();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonUp(0))
        {
            HideHero();
        }
        // The light turns at 100 degrees per second.
        Texture_Light.localEulerAngles += new Vector3(0, 0, Time.deltaTime * 100);
	}

    void Init()
    {
        if (!mIsInit)
        {
            mIsInit = true;
            int i = 1;
            foreach (SpriteAnimationClip spAnClip in Animation_Idle)
            {
                mAnimationHero.AddClip(spAnClip, "Hero_" + i);
                i++;
            }
        }
    }

    public void ShowHero(int heroID)
    {
        if (!mIsShow)
        {
            mIsShow = true;
            gameObject.SetActiveRecursively(true);
            mAnimationHero.Play("Hero_" + heroID);
            GlobalModule.Instance.ChangeAvater(mAnimationHero.gameObject, heroID);
            Label_Name.text = OStringTable.GetString("Hero_Name_" + heroID);
            transform.localPosition = new Vector3(0, 0, -70);
        }
    }

    public void HideHero()
    {
        if (mIsShow)
        {
            mIsShow = false;
            transform.localPosition = new Vector3(999, 999, -70);
            gameObject.SetActiveRecursively(false);
        }
    }
}
