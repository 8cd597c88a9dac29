using UnityEngine;

public class WeaponAudioController : MonoBehaviour
{
    //The sounds of a knight or an enemy and its weapon: the AudioSources on this object, in this order:
    //0 change direction, 1 happy yell, 2 shock, 3 start swinging, 4 weapon on ground, 5 weapon on hero,
    //6 weapon on skeleton, 7 weapon on weapon, 8 weapon on wood, 9 looping electricity
    private AudioSource[] AudioSources;

    void Awake()
    {
        AudioSources = GetComponents<AudioSource>();
    }

    public void PlayChangeDirection() { AudioSources[0].Play(); }
    public void PlayHappyYellSound() { AudioSources[1].Play(); }
    public void PlayShockSound() { AudioSources[2].Play(); }
    public void PlayStartSwinging() { AudioSources[3].Play(); }
    public void PlayWeaponOnGroundSound() { AudioSources[4].Play(); }
    public void PlayWeaponOnHeroSound() { AudioSources[5].Play(); }
    public void PlayWeaponOnWeaponSound() { AudioSources[7].Play(); }
    public void PlayWeaponOnWoodSound() { AudioSources[8].Play(); }

    // bigger skeletons sound deeper
    public void PlayWeaponOnSkeletonSound(float scale)
    {
        AudioSources[6].pitch = 1f / scale;
        AudioSources[6].Play();
    }

    public void StartLoopingElectricitySound() { AudioSources[9].Play(); }
    public void StopLoopingElectricitySound() { AudioSources[9].Stop(); }

    public void SetSoundFXVolume(float volume)
    {
        for (int i = 0; i < AudioSources.Length; i++)
        {
            AudioSources[i].volume = volume;
        }
    }
}
