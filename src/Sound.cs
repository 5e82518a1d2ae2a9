using UnityEngine;

[System.Serializable]
public class Sound
{
    // Clase auxiliar para los audios que se utilizan en el juego
    public string name;
    public AudioClip clip;
    /// <summary>
    /// The ranges only limit the inspector sliders.
    /// </summary>
    [Range(0, 1)]
    public float volume;
    [Range(0.5f, 1.5f)]
    public float pitch;
    [HideInInspector]
    public AudioSource source;
    public bool loop;
    public bool noLatency;
    public int soundId;
    public string format;
    public bool isSFX;

    public int streamId;

    /// <summary>
    /// Centralizar el switch del editor
    /// </summary>
    #region 
    public void Play() {
        if (noLatency)
        {
            // loop -1 repeats forever and 0 plays once. Only the latest stream id is kept, so Stop
            // ends only that one.
            streamId = AndroidNativeAudio.play(soundId, volume, volume, 1, loop ? -1 : 0, 1f);
        } else {
            //Reproduce el clip en el AudioSource
            source.Play();
        }
    }
    public void Stop() {
        // Uses the same path as Play, chosen by noLatency.
        if (noLatency)
        {
            AndroidNativeAudio.stop(streamId);
        }
        else
        {
            source.Stop();
        }
    }
    #endregion
}
