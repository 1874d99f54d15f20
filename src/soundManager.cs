/*
 * Keeps one shared sound manager that gives each configured Sound its own AudioSource, plays and
 * stops sounds by name, and reapplies volumes from the game's effects and music settings every
 * physics tick. A second instance destroys its own object during Awake. Starting a bgm or voice
 * sound first stops every other sound of that type, so only one of each plays at a time.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    [Range(0f, 1f)] public float volume;
    [Range(0.1f, 3f)] public float pitch;
    public bool loop;

    /// <summary>
    /// Sounds of type "bgm" follow the music volume and "voice" sounds cut each other off on play;
    /// every other type follows the effects volume.
    /// </summary>
    public string type;
    [HideInInspector] public AudioSource source;
}

public class soundManager : MonoBehaviour
{
    public Sound[] sounds;
    public static soundManager instance;
    gameVALUES gameValues;

    private float prevVolume, prevBGMVolume;
    void Awake()
    {
        gameValues = GameObject.FindGameObjectWithTag("mainCenter").GetComponent<gameVALUES>();

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume; 
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }
    }
    void Start()
    {
        prevVolume = 0; prevBGMVolume = 0;
        setVolumes("all");
    }

    void FixedUpdate()
    {
        // --------------BGM VOLUME SECTION
        prevVolume = gameValues.volume;
        setVolumes("sfx");
        prevBGMVolume = gameValues.bgmVolume;
        setVolumes("bgm");
    }

    public void setVolumes(string type)
    {
        if(type == "bgm")
        {
            float pausedAdjustment = 1f;
            if (gameValues.paused && gameValues.pauseType == "gamePaused") pausedAdjustment = 0.2f;
            foreach (Sound sound in sounds) 
                if(sound.type == "bgm") sound.source.volume = sound.volume * gameValues.bgmVolume * pausedAdjustment * 0.5f;
        }

        else if(type == "sfx")
        {
            foreach (Sound sound in sounds)
                if (sound.type != "bgm") sound.source.volume = sound.volume * gameValues.volume;
        }
        
        else if(type == "all")
        {
            setVolumes("bgm");
            setVolumes("sfx");
        }
        
    }

    public void Play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound not found: " + name);
            return;
        }

        if (s.type == "bgm")
        {
            // Stopping by type also stops this sound if it is already playing, so Play then
            // restarts it from the beginning.
            Stop("bgm", "allType");
        }
        if (s.type == "voice")
        {
            Stop("voice", "allType");
        }
        s.source.Play();
    }

    public void Stop(string name, string stopType = "normal")
    {
        // The lookup only matters for the default stop; for allType, name is a sound type, and for
        // all it is ignored.
        Sound s = Array.Find(sounds, sound => sound.name == name);

        switch (stopType)
        {
            case "allType":
                foreach (Sound sound in sounds)
                {
                    if (sound.type == name) sound.source.Stop();
                }
                return;
            case "all":
                foreach (Sound sound in sounds)
                {
                    sound.source.Stop();
                }
                return;
        }

        if (s == null)
        {
            Debug.LogWarning("Sound not found: " + name);
            return;
        }

        s.source.Stop();
    }


}
