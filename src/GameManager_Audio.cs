using UnityEngine;

/// <summary>
/// Plays the scripts' sounds on "AudioManager": one AudioSource a channel of AudioList, each clip
/// found by its AudioName. Nothing plays while the Sfx setting is 0.
/// </summary>
public class GameManager_Audio : MonoBehaviour
{
    public AudioClip[] clips;
    public AudioSource[] channels;

    void Awake()
    {
        SetInitialReferences();
    }

    public void Play(audioSourceProperties properties)
    {
        if (DataManager.Instance.GetSfxVolume() == 0)
        {
            return;
        }

        AudioSource channel = channels[properties.audioIndex];
        channel.clip = System.Array.Find(clips, clip => clip.name == properties.name);
        channel.loop = properties.loop;
        channel.volume = properties.volume;
        channel.Play();
    }

    public void Stop(int audioIndex)
    {
        channels[audioIndex].Stop();
    }

    void SetInitialReferences()
    {
        channels = new AudioSource[System.Enum.GetValues(typeof(AudioList)).Length];
        for (int i = 0; i < channels.Length; i++)
        {
            channels[i] = gameObject.AddComponent<AudioSource>();
        }
    }
}
