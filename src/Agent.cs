/*
 * Central helper for the game. It loads the music and sound switches from PlayerPrefs in Awake,
 * gates AudioPlayer playback on them, and writes them back together with MainUI's state whenever
 * SaveGame runs, including on Escape or Home. Scene changes go through LoadScene or LoadingScene,
 * both of which record the requested id in the static scene_id. Android calls invoke named Java
 * methods on the current activity. The remaining statics are small parsing, bit-test,
 * child-toggling and transform-saving helpers, and every PlayerPrefs key is prefixed with
 * PROJECT_NAME.
 */
using UnityEngine;

public class Agent : MonoBehaviour
{
    public const string PROJECT_NAME = "Triceratops";
    private const int AD_TIMES = 1;

    public static bool is_music_on = true;
    public static bool is_sound_on = true;
    public static int scene_id = 1;

    public GameObject agent;

    /// <summary>
    /// Set in Awake; Instance() falls back to finding a GameObject named Agent when it is called
    /// before that.
    /// </summary>
    private static Agent instance;
    private static int cur_ad_times;

    public void SaveGame()
    {
        // Writes the two audio switches and MainUI's state first, then PlayerPrefs.Save flushes
        // every pending key to disk in one step.
        SaveMusicAndSound();
        MainUI.SaveGame();
        PlayerPrefs.Save();
    }

    public static Agent Instance()
    {
        if (instance == null)
        {
            instance = GameObject.Find("Agent").GetComponent<Agent>();
        }

        return instance;
    }

    void Awake()
    {
        instance = this;
        // Missing keys default to 1, so a first run starts with music and sound on.
        is_music_on = PlayerPrefs.GetInt(PROJECT_NAME + "is_music_on", 1) == 1;
        is_sound_on = PlayerPrefs.GetInt(PROJECT_NAME + "is_sound_on", 1) == 1;
    }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 45;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape also covers the Android back button, so preferences are written before the app
        // may be left.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            SaveGame();
        }
    }

    public static void LoadScene(int id)
    {
        scene_id = id;
        Application.LoadLevel(id);
    }

    public static void LoadingScene(int id)
    {
        scene_id = id;
        // Records the target in scene_id and loads the scene named Load instead of the target
        // itself.
        Application.LoadLevel("Load");
    }

    public static void SaveMusicAndSound()
    {
        PlayerPrefs.SetInt(PROJECT_NAME + "is_sound_on", is_sound_on ? 1 : 0);
        PlayerPrefs.SetInt(PROJECT_NAME + "is_music_on", is_music_on ? 1 : 0);
    }

    public void PlaySound(int index)
    {
        if (is_sound_on)
        {
            AudioPlayer.instance.playSound(index);
        }
    }

    public void StopSound(int index)
    {
        // Not gated by is_sound_on, so a sound started before the switch went off can still be
        // stopped.
        AudioPlayer.instance.stopSound(index);
    }

    public void PlayMusic(int index)
    {
        if (is_music_on)
        {
            AudioPlayer.instance.playMusic(index);
        }
    }

    public void PauseMusic(int index)
    {
        AudioPlayer.instance.pauseMusic(index);
    }

    public void ShowBanner()
    {
    }

    public void CloseBanner()
    {
    }

    public void ShowMore()
    {
    }

    public void ShowPauseAD()
    {
    }

    public void ShowPassLevelAD()
    {
    }

    public void ShowCustom()
    {
    }

    public void ShowGift()
    {
    }

    public void Share()
    {
    }

    public void Jifei(string price)
    {
        // Fetches the current Android activity through UnityPlayer and invokes its Java method
        // jifei with the price string; the using blocks release both JNI references.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("jifei", price);
            }
        }
    }

    public void CallAndroidPopGiftDialog()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("PopGiftDialog");
            }
        }
    }

    public void CallAndroidTimerPopGiftDialog()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("TimerPopGiftDialog");
            }
        }
    }

    public void CallAndroidShowAD()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowAD");
            }
        }
    }

    public static int ParseInt(string str, string str_pre)
    {
        // Returns -1 when str is null or lacks str_pre; otherwise removes every occurrence of the
        // prefix and parses the rest, e.g. ("level12", "level") gives 12, while a non-numeric
        // remainder such as "level12a" makes int.Parse throw.
        if (str == null || str.IndexOf(str_pre) == -1)
        {
            return -1;
        }

        return int.Parse(str.Replace(str_pre, string.Empty));
    }

    /// <summary>
    /// Tests bit index_num of check_num; indexes above 31 fall outside an int and give false. Bit
    /// 31 makes the masked value negative, so it is compared with 0.
    /// </summary>
    public static bool CheckIntNum(int check_num, int index_num)
    {
        if (index_num > 31)
        {
            return false;
        }

        return (check_num & (1 << index_num)) != 0;
    }

    public static void ShowGameObject(Transform trans_parent, string str_child)
    {
        if (trans_parent == null || str_child == null)
        {
            return;
        }

        // Activates only children named exactly str_child and deactivates the rest; with no match
        // every child ends up hidden.
        foreach (Transform child in trans_parent)
        {
            child.gameObject.SetActive(child.name == str_child);
        }
    }

    public static bool SaveTransform(Transform transf, string str_key)
    {
        if (transf == null || str_key == null)
        {
            return false;
        }

        // Keys are PROJECT_NAME + str_key + a suffix, e.g. str_key "p1" gives "Triceratopsp1px";
        // no PlayerPrefs.Save is called here.
        PlayerPrefs.SetString(PROJECT_NAME + str_key + "n", transf.name);
        PlayerPrefs.SetFloat(PROJECT_NAME + str_key + "px", transf.localPosition.x);
        PlayerPrefs.SetFloat(PROJECT_NAME + str_key + "py", transf.localPosition.y);
        PlayerPrefs.SetFloat(PROJECT_NAME + str_key + "pz", transf.localPosition.z);
        PlayerPrefs.SetFloat(PROJECT_NAME + str_key + "rx", transf.localEulerAngles.x);
        PlayerPrefs.SetFloat(PROJECT_NAME + str_key + "ry", transf.localEulerAngles.y);
        PlayerPrefs.SetFloat(PROJECT_NAME + str_key + "rz", transf.localEulerAngles.z);
        return true;
    }
}
