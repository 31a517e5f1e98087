/*
 * Owns all game audio as AudioSources built at wake-up, one per configured clip, on child objects
 * under Sound and Music containers, kept index-aligned with the sounds and musics lists. Callers
 * such as Agent address sounds and tracks by list index through the static instance. Only one
 * music track is treated as current, so starting another stops the previous one, while sounds play
 * independently. On wake it also starts a random playOnAwake track when the music switch saved by
 * Agent is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioPlayer : MonoBehaviour
{
    public static AudioPlayer instance = null; // 该类的唯一实例

    [System.Serializable]
    public sealed class AudioSet
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake;
        public float volume = 1;
        public float pitch = 1;
        //RolloffMode
        public AudioRolloffMode mode = AudioRolloffMode.Linear;
    }

    public List<AudioSet> sounds;
    public List<AudioSet> musics;

    AudioSource[] soundSrcs;
    AudioSource[] musicSrcs;

    int curMusicId = -1;

    /**
     * 创建脚本的实例
     */
    void Awake()
    {
        // The component has no Update, so it is disabled right away; instance is overwritten by
        // each new AudioPlayer, unlike Animals and Enemies, which keep the first.
        enabled = false;
        instance = this;

        if (soundSrcs == null || musicSrcs == null)
        {
            init();
        }
        //处理sound
        if (sounds != null && soundSrcs == null)
        {
            soundSrcs = new AudioSource[sounds.Count];
            Transform soundTransform = transform.Find("Sound");
            if (soundTransform != null)
            {
                for (int i = sounds.Count - 1; i >= 0; --i)
                {
                    if (sounds[i].clip != null)
                    {
                        // Each slot is bound to the child object named after its clip.
                        soundSrcs[i] = soundTransform.Find(sounds[i].clip.name).GetComponent<AudioSource>();
                    }
                }
            }
        }
        //处理music
        if (musics != null && musicSrcs == null)
        {
            musicSrcs = new AudioSource[musics.Count];
            Transform musicTransform = transform.Find("Music");
            if (musicTransform != null)
            {
                for (int i = musics.Count - 1; i >= 0; --i)
                {
                    if (musics[i].clip != null)
                    {
                        musicSrcs[i] = musicTransform.Find(musics[i].clip.name).GetComponent<AudioSource>();
                    }
                }
            }
        }

        // Indices of every music entry marked playOnAwake, collected as candidates for autoplay.
        List<int> listMusicIds = new List<int>();
        for (int i = musics.Count - 1; i >= 0; --i)
        {
            if (musics[i].playOnAwake)
            {
                listMusicIds.Add(i);
            }
        }

        // Agent's saved music switch governs the autoplay music. One track marked playOnAwake is
        // picked at random.
        if (PlayerPrefs.GetInt(Agent.PROJECT_NAME + "is_music_on", 1) == 1 && listMusicIds.Count > 0) 
            playMusic(listMusicIds[UnityEngine.Random.Range(0, listMusicIds.Count)]);
    }

    /**
     * 初始化
     */
    void init()
    {
        Transform trans = transform;
        if (trans.Find("Sound") != null)
        {
            // Any existing Sound container is destroyed before a new one is built under this
            // object.
            GameObject.Destroy(trans.Find("Sound").gameObject);
        }
        Transform parentTransform = new GameObject("Sound").transform;
        parentTransform.parent = trans;

        GameObject obj = null;
        AudioSource src = null;
        AudioSet set = null;

        // Slots stay index-aligned with sounds: the array has one entry per list item, and entries
        // with a null clip stay null, which every index-based method later skips.
        soundSrcs = new AudioSource[sounds.Count];
        if (sounds != null)
        {
            for (int i = sounds.Count - 1; i >= 0; --i)
            {
                set = sounds[i];
                if (set.clip != null)
                {
                    // Each source lives on its own child object named after its clip and copies
                    // the entry's volume, pitch, loop, playOnAwake and rolloff settings.
                    obj = new GameObject(set.clip.name);
                    obj.transform.parent = parentTransform;
                    src = obj.AddComponent<AudioSource>();
                    src.clip = set.clip;
                    src.volume = set.volume;
                    src.pitch = set.pitch;
                    src.playOnAwake = set.playOnAwake;
                    src.loop = set.loop;
                    src.rolloffMode = set.mode;
                    soundSrcs[i] = src;
                }
            }
        }

        if (trans.Find("Music") != null)
        {
            GameObject.Destroy(trans.Find("Music").gameObject);
        }
        parentTransform = new GameObject("Music").transform;
        parentTransform.parent = trans;

        // Music sources are built the same way under a Music container, aligned with musics.
        musicSrcs = new AudioSource[musics.Count];
        if (musics != null)
        {
            for (int i = musics.Count - 1; i >= 0; --i)
            {
                set = musics[i];
                if (set.clip != null)
                {
                    obj = new GameObject(set.clip.name);
                    obj.transform.parent = parentTransform;
                    src = obj.AddComponent<AudioSource>();
                    src.clip = set.clip;
                    src.volume = set.volume;
                    src.pitch = set.pitch;
                    src.playOnAwake = set.playOnAwake;
                    src.loop = set.loop;
                    src.rolloffMode = set.mode;
                    musicSrcs[i] = src;
                }
            }
        }
    }

    /**
     * 播放音效
     * @param soundId 音效ID
     */
    public void playSound(int soundId)
    {
        AudioSource src = null;
        // Invalid ids and empty slots are ignored. A playing one-shot restarts from the beginning;
        // a playing looped sound is left running so the loop is not cut; an idle source simply
        // starts.
        if (soundId >= 0 && soundId < soundSrcs.Length)
        {
            if ((src = soundSrcs[soundId]) != null)
            {
                if (src.isPlaying)
                {
                    if (!src.loop)
                    {
                        src.Stop();
                        src.Play();
                    }
                }
                else
                {
                    src.Play();
                }
            }
        }
    }

    /**
     * 播放背景音乐
     * @param musicId 背景音乐ID
     */
    public void playMusic(int musicId)
    {
        AudioSource src = null;
        if (musicId >= 0 && musicId < musicSrcs.Length)
        {
            // Asking for the current id resumes it if it is not playing, e.g. after pauseMusic,
            // and returns; any other id stops the current track first. Example: with track 0
            // playing, playMusic(1) stops 0, plays 1 and sets curMusicId to 1.
            if (curMusicId >= 0 && curMusicId < musicSrcs.Length)
            {
                if ((src = musicSrcs[curMusicId]) != null)
                {
                    if (curMusicId == musicId)
                    {
                        if (!src.isPlaying)
                        {
                            src.Play();
                        }
                        return;
                    }
                    src.Stop();
                }
            }
            if ((src = musicSrcs[musicId]) != null)
            {
                src.Play();
            }
            curMusicId = musicId;
        }
    }

    /**
     * 暂停背景音乐
     * @param musicId 背景音乐ID
     */
    public void pauseMusic(int musicId)
    {
        AudioSource src = null;
        if (musicId >= 0 && musicId < musicSrcs.Length)
        {
            if ((src = musicSrcs[musicId]) != null)
            {
                // curMusicId is left unchanged, so a later playMusic with the same id takes the
                // resume branch.
                src.Pause();
            }
        }
    }

    /**
     * 停止播放音效
     * @param soundId 音效ID
     */
    public void stopSound(int soundId)
    {
        AudioSource src = null;
        if (soundId >= 0 && soundId < soundSrcs.Length)
        {
            if ((src = soundSrcs[soundId]) != null)
            {
                src.Stop();
            }
        }
    }

    /**
     * 销毁背景音乐
     * @param musicId 背景音乐ID
     */
    public void destroyMusic(int musicId)
    {
        AudioSource src = null;
        if (musicId >= 0 && musicId < musicSrcs.Length)
        {
            if ((src = musicSrcs[musicId]) != null)
            {
                // Clearing the slot and the entry's clip makes every later call with this id a
                // no-op; curMusicId is reset only if the track was playing.
                if (src.isPlaying)
                {
                    src.Stop();
                    curMusicId = -1;
                }
                musicSrcs[musicId] = null;
                musics[musicId].clip = null;
                GameObject.Destroy(src.gameObject);
            }
        }
    }

    /**
     * 销毁音效
     * @param soundId 音效ID
     */
    public void destroySound(int soundId)
    {
        AudioSource src = null;
        if (soundId >= 0 && soundId < soundSrcs.Length)
        {
            if ((src = soundSrcs[soundId]) != null)
            {
                if (src.isPlaying)
                {
                    src.Stop();
                }
                // As with music, the slot and clip are cleared, so this id is ignored afterwards.
                soundSrcs[soundId] = null;
                sounds[soundId].clip = null;
                GameObject.Destroy(src.gameObject);
            }
        }
    }

    /**
     * 设置所有音效音量大小
     */
    public void setSoundVolume(float volume)
    {
        AudioSource src = null;
        for (int i = soundSrcs.Length - 1; i >= 0; --i)
        {
            src = soundSrcs[i];
            if (src != null)
            {
                // Scales from the configured base volume, so calls don't compound: base 0.8 with
                // volume 0.5 gives 0.4, and a later call with 1 restores 0.8.
                src.volume = sounds[i].volume * volume;
            }
        }
    }

    public void setMusicVolume(float volume)
    {
        AudioSource src = null;
        for (int i = musicSrcs.Length - 1; i >= 0; --i)
        {
            src = musicSrcs[i];
            if (src != null)
            {
                // Same scaling for music, from each entry's base volume.
                src.volume = musics[i].volume * volume;
            }
        }
    }
}
