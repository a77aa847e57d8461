/*
 * Options panel with paired on/off checkboxes for sound and music. OnOpenOption activates the
 * panel and sets each pair from the current volume. ActiveSound and ActiveMusic write the volume
 * back as 0 when the "Close" box is checked and as 1 otherwise.
 */
using UnityEngine;

/// <summary>
/// 设置界面
/// </summary>
public class GUITitleOption : MonoBehaviour {

    /// <summary>
    /// 声音组
    /// </summary>
    public UICheckbox Sound_Open;
    public UICheckbox Sound_Close;

    /// <summary>
    /// 音乐组

    /// </summary>
    public UICheckbox Music_Open;
    public UICheckbox Music_Close;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnOpenOption()
    {
        gameObject.SetActive(true);
        InitPause();
    }

    void OnCloseOption()
    {
        gameObject.SetActive(false);
    }

    void InitPause()
    {
        // Any volume above zero counts as on, so a volume of 0.4 shows as on and becomes 1 the
        // next time ActiveSound runs; each pair is kept with exactly one box checked.
        if (OOAudioPlayer.Instance.SoundVolume <= 0)
        {
            Sound_Close.isChecked = true;
            Sound_Open.isChecked = false;
        }
        else
        {
            Sound_Close.isChecked = false;
            Sound_Open.isChecked = true;
        }

        if (OOAudioPlayer.Instance.MusicVolume <= 0)
        {
            Music_Close.isChecked = true;
            Music_Open.isChecked = false;
        }
        else
        {
            Music_Close.isChecked = false;
            Music_Open.isChecked = true;
        }
    }

    public void ActiveSound()
    {
        if (Sound_Close.isChecked)
        {
            OOAudioPlayer.Instance.SoundVolume = 0;
        }
        else
        {
            OOAudioPlayer.Instance.SoundVolume = 1;
        }
    }

    public void ActiveMusic()
    {
        if (Music_Close.isChecked)
        {
            OOAudioPlayer.Instance.MusicVolume = 0;
        }
        else
        {
            OOAudioPlayer.Instance.MusicVolume = 1;
        }
    }
}
