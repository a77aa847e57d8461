// The boot scene, kept across loads: GlobalModule with its labels, loading panel, achievement banner, message box and guide panel; OOAudioPlayer; the purchase callbacks.
using UnityEngine;

/// <summary>
/// Builds the boot scene's objects: an audio player with one music source and eight effect sources,
/// and a GlobalModule root. That root carries a camera, a UIRoot, the purchase callbacks, a
/// separately scaled loading panel, a message box, a guide panel and an achievement banner. The
/// message box, guide and banner are built with Make.Script, so their widget fields first exist as
/// children and are then reparented and wired. GlobalModule is added last and handed the parts it
/// uses.
/// </summary>
public static class BootScene
{
    public static void Build()
    {
        OOAudioPlayer audio = Make.Add<OOAudioPlayer>("OOAudioPlayer");
        audio.BGMPlayer = Make.Add<AudioSource>("BGMPlayer", audio.transform);
        audio.SEPlayers = new AudioSource[8];
        // The effect sources are numbered SEPlayer_0 to SEPlayer_7 and fill all eight array slots.
        for (int i = 0; i < 8; i++) audio.SEPlayers[i] = Make.Add<AudioSource>("SEPlayer_" + i, audio.transform);

        GameObject root = new GameObject("GlobalModule");
        Make.Add<Camera>("Camera", root.transform);
        Make.Add<UIRoot>("UIRoot", root.transform).gameObject.AddComponent<AutoScale>();
        Make.Add<AndroidIAPCallBack>("AndroidIAPCallBack", root.transform);
        Make.Add<IOSIapCallBack>("IOSIapCallBack", root.transform);

        // The loading panel sits on a root of its own, scaled by AutoScale1.
        Transform loadingRoot = Make.Add<UIRoot>("UIRoot_Loading", root.transform).transform;
        loadingRoot.gameObject.AddComponent<AutoScale1>();
        GameObject loading = Make.Obj("Panel_Loading", loadingRoot);
        // The loading panel starts inactive; the loading eye and the tips label at y -250 are
        // built under it.
        loading.SetActive(false);
        Make.Add<LoadingEye>("LoadingEye", loading.transform, 0, -100);
        UILabel tips = Make.Label("Label_Tips", loading.transform, "", 0, -250);

        MessageBox box = Make.Script<MessageBox>("MessageBox", root.transform, 0, 0);
        box.transform.localPosition = new Vector3(0, 0, -1000);
        // Btn_OK and Btn_Cancel were made by Fill as GameObjects. Each gets a 120 by 60 box and a
        // message, and the next line points both messages at the box itself.
        Make.Box(box.Btn_OK, 120, 60).gameObject.AddComponent<UIButtonMessage>().functionName = "OnClickOK";
        Make.Box(box.Btn_Cancel, 120, 60).gameObject.AddComponent<UIButtonMessage>().functionName = "OnClickCancel";
        box.Btn_OK.GetComponent<UIButtonMessage>().target = box.Btn_Cancel.GetComponent<UIButtonMessage>().target = box.gameObject;
        // The caption labels are moved under their buttons, so they move and hide with them.
        box.Label_OK_Text.transform.parent = box.Btn_OK.transform;
        box.Label_Cancel_Text.transform.parent = box.Btn_Cancel.transform;
        box.Btn_Cancel.transform.localPosition = new Vector3(80, -100, -10);
        // The whole message box starts hidden, children included.
        box.gameObject.SetActiveRecursively(false);

        GUIPanelGuide guide = Make.Script<GUIPanelGuide>("Panel_Guide", root.transform);
        guide.transform.localPosition = new Vector3(0, 0, -500);
        guide.Label_Talk.transform.parent = guide.GroupTalk.transform;
        // A 1 by 1 box makes the NextCollider tappable; a tap on it sends OnNext to the guide.
        Make.Box(guide.NextCollider, 1, 1);
        UIButtonMessage next = guide.NextCollider.AddComponent<UIButtonMessage>();
        next.target = guide.gameObject;
        next.functionName = "OnNext";
        // HideAll runs before the panel is deactivated, so its parts are already hidden when the
        // guide is next shown.
        guide.HideAll();
        guide.gameObject.SetActive(false);

        GUIPanelAchieve achieve = Make.Script<GUIPanelAchieve>("Panel_Achieve", root.transform, 0, 55);
        // The icon and the text are moved under Item_Achieve, so moving that item moves them too.
        achieve.Sprite_Icon.transform.parent = achieve.Label_Text.transform.parent = achieve.Item_Achieve.transform;

        // GlobalModule is added after its parts exist, so every field set below refers to an
        // object that is already built.
        GlobalModule module = root.AddComponent<GlobalModule>();
        module.Label_Log = Make.Label("Label_Log", root.transform, "", -400, 300);
        module.Label_Tips = tips;
        module.Panel_Loading = loading;
        module.Panel_Achieve = achieve;
        module.mMessageBox = box;
        module.Panel_Guide = guide;
    }
}
