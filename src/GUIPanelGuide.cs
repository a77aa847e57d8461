/*
 * Drives a tutorial overlay in which callers place a speech bubble, a highlight circle, an arrow
 * and an invisible click area inside this panel. A click on that area raises mOnNext so the
 * tutorial can advance. All positions are panel-local, and WorldToLocal supplies them by
 * converting world points through this transform.
 */
using System;
using UnityEngine;

/// <summary>
/// 指引面板
/// </summary>
public class GUIPanelGuide : MonoBehaviour {

    //对话
    public GameObject GroupTalk;
    public GameObject Texture_Arrow;
    public GameObject Texture_Circle;
    public GameObject NextCollider;

    public UILabel Label_Talk;

    /// <summary>
    /// 点击之后下一步
    /// </summary>
    public static event Action mOnNext;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetCollider(Vector3 pos, Vector2 size)
    {
        NextCollider.SetActive(true);
        // Only x and y of the passed position are kept: the click area sits at z -50 and is scaled
        // to the requested width and height, the arrow uses z -10 and the circle z 0.
        NextCollider.transform.localPosition = new Vector3(pos.x, pos.y, -50);
        NextCollider.transform.localScale = new Vector3(size.x, size.y, 1);
    }

    public void HideCollider()
    {
        NextCollider.SetActive(false);
    }

    public void SetTalk(Vector3 pos, string talk)
    {
        GroupTalk.SetActive(true);
        GroupTalk.transform.localPosition = pos;
        Label_Talk.text = talk;
    }

    public void HideTalk()
    {
        GroupTalk.SetActive(false);
    }

    public Vector3 WorldToLocal(Vector3 pos)
    {
        return transform.InverseTransformPoint(pos);
    }

    public void SetCircle(Vector3 pos)
    {
        Texture_Circle.SetActive(true);
        Texture_Circle.transform.localPosition = new Vector3(pos.x, pos.y, 0);
    }

    public void HideCircle()
    {
        Texture_Circle.SetActive(false);
    }

    public void SetArrow(Vector3 pos, float angle)
    {
        Texture_Arrow.SetActive(true);
        Texture_Arrow.transform.localPosition = new Vector3(pos.x, pos.y, -10);
        Texture_Arrow.transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// The event is static, so every instance shares its subscribers and they stay attached until
    /// removed; with none attached this call does nothing.
    /// </summary>
    public void OnNext()
    {
        if (mOnNext != null)
        {
            mOnNext();
        }
    }

    public void HideAll()
    {
        GroupTalk.SetActive(false);
        Texture_Arrow.SetActive(false);
        Texture_Circle.SetActive(false);
        NextCollider.SetActive(false);
    }

    public void ShowHelp()
    {
        gameObject.SetActive(true);
    }

    public void HideHelp()
    {
        gameObject.SetActive(false);
    }
}
