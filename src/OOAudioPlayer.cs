/*
 * Plays sound effects through a fixed pool of effect sources and music through one music source,
 * loading clips by name from the Sound folder under Resources. Volumes are read from and written
 * to PlayerPrefs, so they persist between runs. The instance survives scene loads and is found
 * lazily by object name.
 */
using UnityEngine;

public class OOAudioPlayer : MonoBehaviour
{
    public AudioSource BGMPlayer;
    public AudioSource[] SEPlayers;
    public float mSoundVolume = 1.0f;
    public float mMusicVolume = 1.0f;
    public string mSoundPath = string.Empty;

    public float SoundVolume
    {
        get
        { 
            return PlayerPrefs.GetFloat("SoundVolume", 1.0f); 
        }

        // Applies the new volume to every effect source immediately and saves it; the volume
        // defaults to 1 when never set.
        set
        {
            foreach (AudioSource item in SEPlayers)
            {
                item.volume = value;
            }

            PlayerPrefs.SetFloat("SoundVolume", value);
            PlayerPrefs.Save();
        }
    }

    public float MusicVolume
    {
        get 
        { 
            return PlayerPrefs.GetFloat("MusicVolume", 1.0f); 
        }

        set
        {
            BGMPlayer.volume = value;
            PlayerPrefs.SetFloat("MusicVolume", value);
            PlayerPrefs.Save();
        }
    }

    private static volatile OOAudioPlayer mInstance = null;
    public static OOAudioPlayer Instance
    {
        get
        {
            // Requires a scene object named OOAudioPlayer that carries this component; the first
            // lookup is cached.
            if (mInstance == null)
            {
                GameObject obj = GameObject.Find("OOAudioPlayer");

                mInstance = obj.GetComponent<OOAudioPlayer>();
            }

            return mInstance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Set here, so any value from the inspector is replaced before first use.
        mSoundPath = "Sound/";
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    AudioSource FreeSEPlayer
    {
        get
        {
            for (int i = 0; i < SEPlayers.Length; i ++)
            {
                // The first source with no clip, or one that is not playing, wins; when all are
                // busy the result is null and the sound is dropped.
                if (SEPlayers[i].clip == null || SEPlayers[i].isPlaying == false)
                {
                    return SEPlayers[i];
                }
            }

            return null;
        }
    }

    public AudioSource PlaySound(string soundName)
    {
        object obj = Resources.Load(mSoundPath + soundName);
        if (obj != null)
        {
            AudioClip audioClip = (AudioClip)obj;
            // Each effect plays at the saved sound volume, with no loop and normal pitch.
            return PlaySound(audioClip, SoundVolume, false);
        }

        return null;
    }

    public AudioSource PlayMusic(string musicName)
    {
        object obj = Resources.Load(mSoundPath + musicName);
        if (obj != null)
        {
            PlayMusic((AudioClip)obj, MusicVolume);
            return BGMPlayer;
        }

        return null;
    }

    AudioSource PlaySound(AudioClip audioClip, float volumeValue, bool isLoop)
    {
        AudioSource audioPlayer = FreeSEPlayer;

        if (audioPlayer != null)
        {
            audioPlayer.clip = audioClip;
            audioPlayer.volume = volumeValue;
            audioPlayer.loop = isLoop;
            audioPlayer.pitch = 1;
            audioPlayer.Play();
            return audioPlayer;
        }

        return null;
    }

    bool PlayMusic(AudioClip audioClip, float volumeValue)
    {
        // With the same clip, only the volume is refreshed before Play is called again; either
        // branch returns true.
        if (BGMPlayer.clip != audioClip)
        {
            BGMPlayer.clip = audioClip;
            BGMPlayer.volume = volumeValue;
            BGMPlayer.Play();
            return true;
        }
        else
        {
            BGMPlayer.volume = volumeValue;
            BGMPlayer.Play();
        }

        return true;
    }

    public void StopAllSound()
    {
        foreach (AudioSource item in SEPlayers)
        {
            if (item.clip != null && item.isPlaying)
            {
                item.Stop();
                // Loop is cleared so a reused source does not keep repeating its last clip.
                item.loop = false;

            }
        }
    }

    public void StopMusic()
    {
        // Clearing the clip makes the next PlayMusic take the new-clip branch, even for the same
        // clip.
        BGMPlayer.clip = null;
        BGMPlayer.Stop();
    }
}
