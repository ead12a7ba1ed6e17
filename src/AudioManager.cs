/*
 * Plays one looping clip through an AudioManager object that is created on first use and kept
 * across scene loads by DontDestroyOnLoad.
 */
using UnityEngine;

/// <summary>
/// Plays sounds on pooled AudioSources kept as AudioObject records on one "AudioManager" object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager m_It;
    private AudioObject m_Loop;

    public static void PlayLoopSound(AudioClip clip)
    {
        if (m_It == null)
        {
            GameObject go = new GameObject("AudioManager");
            DontDestroyOnLoad(go);
            m_It = go.AddComponent<AudioManager>();
        }
        // The loop record and its AudioSource are made only once, so each later call swaps the
        // clip on that same source.
        if (m_It.m_Loop == null)
        {
            m_It.m_Loop = new AudioObject { ID = 1, source = m_It.gameObject.AddComponent<AudioSource>(), transform = m_It.transform };
        }
        m_It.m_Loop.isUser = true;
        m_It.m_Loop.source.clip = clip;
        m_It.m_Loop.source.loop = true;
        m_It.m_Loop.source.Play();
    }
}
