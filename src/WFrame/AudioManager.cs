/*
 * A lazily created singleton on an "AudioManager" object that survives scene loads. Effects and
 * music each get their own AudioSource, added on first need: the effect source is not looped and
 * the music source is. Effects load their clip from Resources by path and play as one-shots, so
 * several can overlap. A positive delay defers the play through ActionKit.RunDelay. Music swaps
 * the looping source's clip and restarts it at bgMusicVolume.
 */
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// Plays sound effects and background music. Created on first use and kept across scenes.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager m_Instance;
        public static AudioManager Instance
        {
            get
            {
                // Unity's object truth test is false for a destroyed instance too, so a destroyed
                // manager is recreated.
                if (!m_Instance)
                {
                    GameObject go = new GameObject("AudioManager");
                    DontDestroyOnLoad(go);
                    m_Instance = go.AddComponent<AudioManager>();
                }
                return m_Instance;
            }
        }

        public float bgMusicVolume = 1f;

        private AudioSource m_effectSource;
        private AudioSource m_musicSource;

        private AudioSource Source(ref AudioSource source, bool loop)
        {
            if (!source)
            {
                source = gameObject.AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.loop = loop;
            }
            return source;
        }

        public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f)
        {
            AudioClip clip = Resources.Load<AudioClip>(path);
            if (delay > 0f)
            {
                // The clip is loaded now, and only the playing waits for the delay.
                ActionKit.RunDelay(() => Source(ref m_effectSource, false).PlayOneShot(clip, volume), delay);
                return;
            }
            Source(ref m_effectSource, false).PlayOneShot(clip, volume);
        }

        public void PlayMusic(string path)
        {
            AudioSource source = Source(ref m_musicSource, true);
            source.clip = Resources.Load<AudioClip>(path);
            source.volume = bgMusicVolume;
            source.Play();
        }
    }
}
