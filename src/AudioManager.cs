using UnityEngine.Events;
using UnityEngine;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager Instance;
    private int[] soundIds;

    /// <summary>
    /// Only the first instance survives scene loads; a duplicate destroys itself and returns before
    /// adding AudioSources or loading native sounds.
    /// </summary>
    private void Awake()
    {
        //Que no se elimine 
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        AndroidNativeAudio.makePool(16);
        // Every sound gets an AudioSource, even noLatency ones, which also get a native id by file
        // name, e.g. "jump" + "." + "wav".
        foreach (Sound s in sounds)
        {
            //AudioManager es el lugar para controlar 1 AudioSource = 1 sonido, un solo lugar para todos los sonidos 
            //Agrega un nuevo source y se pasan valores de configuración al componente 
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;

            if (s.noLatency)
            {
                s.soundId = AndroidNativeAudio.load(s.name + "." + s.format, false);
            }
        }

    }

    // Start is called before the first frame update
    void Start()
    {
    }

    //Play con toda la magia, chequea que no este en mute
    public void Play(string name)
    {
        // Array.Find returns the first match, so with duplicate names only the first plays; an
        // unknown name is silently ignored.
        Sound s = Array.Find(sounds, sound => sound.name == name);     // Encuentra el sonido que quiero reproducir según el nombre
        if (s == null)
            return;

        // With both settings on everything plays; otherwise SFX follow SoundPref and music follows
        // MusicPref.
        if (GlobalVariables.SoundPref && GlobalVariables.MusicPref)
        {
            s.Play();
        }
        else
        {
    	if (s.isSFX && GlobalVariables.SoundPref)
        {
            s.Play();
        }
        else if (!s.isSFX && GlobalVariables.MusicPref)
        {
            s.Play();
        }
        }
    }

    // Stop favorito
    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);     // Encuentra el sonido que quiero reproducir según el nombre
        if (s == null)
            return;
        s.Stop();
    }
}
