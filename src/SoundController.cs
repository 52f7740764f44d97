using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Music and sound effects of a scene.
/// </summary>
public class SoundController : MonoBehaviour
{
    public enum SoundType
    {
        MainMenu,
        Click,
        LevelComplete,
        Siren,
        StartFireOfficer
    }

    [System.Serializable]
    public class Sound
    {
        public SoundType type;
        public AudioClip clip;
    }

    public static SoundController Instance;

    public AudioSource musicSource;
    public AudioSource soundSource;
    public List<Sound> sounds;
    public AudioClip[] enemyClips;

    [Range(0, 1)]
    public float soundVolume = 1f;
    [Range(0, 1)]
    public float musicVolume = 1f;

    // The volumes set on the menu's sliders are kept in PlayerPrefs (MainMenuController).
    void Awake()
    {
        Instance = this;
        soundVolume = PlayerPrefs.GetFloat("SoundVolume", 1f);
        musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
    }

    void Update()
    {
        // The volume can change while the music plays (menu slider).
        musicSource.volume = musicVolume;
    }

    AudioClip GetClip(SoundType type)
    {
        foreach (Sound sound in sounds)
        {
            if (sound.type == type)
            {
                return sound.clip;
            }
        }
        return null;
    }

    public void PlayMusic(SoundType type)
    {
        musicSource.clip = GetClip(type);
        musicSource.loop = true;
        musicSource.volume = musicVolume;
        musicSource.Play();
    }

    public void StopMusic(SoundType type)
    {
        if (musicSource.isPlaying && musicSource.clip == GetClip(type))
        {
            musicSource.Stop();
        }
    }

    public void PlaySound(SoundType type)
    {
        soundSource.PlayOneShot(GetClip(type), soundVolume);
    }

    // An enemy shout: one of the enemy clips at random.
    public void EnemySounds()
    {
        if (enemyClips.Length == 0)
        {
            return;
        }
        soundSource.PlayOneShot(enemyClips[Random.Range(0, enemyClips.Length)], soundVolume);
    }
}
