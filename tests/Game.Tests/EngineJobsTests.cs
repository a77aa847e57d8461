// The scripts' own small mechanisms on the engine stand-in: label counting, the message box, int-to-float messages, panel fades.
using System;
using UnityEngine;
using Xunit;

public class EngineJobsTests : Fresh
{
    [Fact]
    public void LabelCountsUpOverItsTime()
    {
        Boot();
        UILabel label = Make.Label("Count", null, "x");
        GUILabelCount.StartCount(label.gameObject, 0, 100, 1, 0.5f);
        Host.Wait(0.5f);
        Assert.Equal("0", label.text);
        Host.Wait(0.5f);
        int half = int.Parse(label.text);
        Assert.InRange(half, 40, 60);
        Host.Wait(1);
        Assert.Equal("100", label.text);
        NoErrors();
    }

    [Fact]
    public void MessageBoxReportsThePressedButtonAfterItsInvoke()
    {
        Boot();
        string clicked = null;
        Action<string> handler = s => clicked = s;
        MessageBox.mClickedEvent += handler;
        GlobalModule.Instance.ShowMessage("T", "M", "Yes", "No");
        Assert.True(GameObject.Find("MessageBox/Btn_Cancel").activeInHierarchy);
        GameObject.Find("Btn_Cancel").SendMessage("OnClick");
        Assert.Null(clicked);
        Host.Wait(0.1f);
        Assert.Equal("No", clicked);
        Assert.Null(GameObject.Find("MessageBox"));
        MessageBox.mClickedEvent -= handler;
        NoErrors();
    }

    class Target : OOAttackObject
    {
        public int mBacks;
        void AttackBack() { mBacks++; }
    }

    [Fact]
    public void EveryThirdBlowSendsAnIntAttackToAFloatReceiver()
    {
        Boot();
        Target target = Make.Add<Target>("Target");
        target.mHP = 20;
        CSkillAttackBackOther skill = new CSkillAttackBackOther();
        skill.EventAttackOther(target.gameObject);
        skill.EventAttackOther(target.gameObject);
        Assert.Equal(20, target.mHP);
        skill.EventAttackOther(target.gameObject);
        Assert.Equal(14, target.mHP);
        Assert.Equal(1, target.mBacks);
        NoErrors();
    }

    [Fact]
    public void PanelAlphaAndFadeReachEveryNestedWidget()
    {
        Boot();
        GameObject holder = new GameObject("Holder");
        holder.SetActive(false);
        GameManager manager = holder.AddComponent<GameManager>();
        GameObject panel = Make.Obj("Panel");
        UILabel top = Make.Label("Top", panel.transform);
        UISprite deep = Make.Add<UISprite>("Deep", Make.Obj("Group", panel.transform).transform);
        manager.SetPanelAlpha(panel, 0);
        Assert.Equal(0, top.alpha);
        Assert.Equal(0, deep.alpha);
        manager.FadePanel(panel);
        Host.Wait(0.5f);
        Assert.InRange(deep.alpha, 0.01f, 0.99f);
        Host.Wait(1.2f);
        Assert.True(top.alpha >= 1 && deep.alpha >= 1);
        NoErrors();
    }
}
