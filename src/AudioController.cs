using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the named sounds: one AudioSource per sound, on a child named after it of one object kept
/// across scene loads (made on first use). Nothing starts while GameData.isSounding is off.
/// </summary>
public class AudioController
{
    private static GameObject holder;
    private static Dictionary<AudioName, AudioSource> sources = new Dictionary<AudioName, AudioSource>();

    private static AudioSource getSource(AudioName name)
    {
        if (!holder)
        {
            holder = new GameObject("AudioController");
            Object.DontDestroyOnLoad(holder);
            sources.Clear();
        }
        AudioSource source;
        if (!sources.TryGetValue(name, out source))
        {
            GameObject sound = new GameObject(name.ToString());
            sound.transform.parent = holder.transform;
            source = sound.AddComponent<AudioSource>();
            sources[name] = source;
        }
        return source;
    }

    public static void playSound(AudioName name)
    {
        if (GameData.isSounding)
        {
            getSource(name).Play();
        }
    }

    public static void stopSound(AudioName name)
    {
        getSource(name).Stop();
    }
}
