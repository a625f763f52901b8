/*
 * A lazily created singleton plays looping background music and one-shot sounds on two
 * AudioSources of one root object. Initlize must run before any other call, because it creates the
 * root and both sources. Path-based requests start an asset load and queue its enumerator; each
 * Tick advances the queue and drops finished loads. The load callback starts playback, and player
 * preferences can switch music or sounds off.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Quaterex.ProjectM.Core
{
  public class AudioManager
  {
    private static AudioManager _instance = null;

    public static AudioManager Instance
    {
      get {
        return _instance ?? (_instance = new AudioManager());
      }
    }

    public bool Initlize()
    {
      // The AudioSource named in the constructor becomes the background channel, and a second
      // source is added for sounds, so a sound can play without cutting the music.
      _audioRoot = new GameObject("AudioRoot", typeof(AudioSource), typeof(AudioListener));
      _backGroundAudioSource = _audioRoot.GetComponent<AudioSource>();
      _backGroundAudioSource.playOnAwake = false;
      _backGroundAudioSource.loop = true;
      _soundAudioSource = _audioRoot.AddComponent<AudioSource>();
      _soundAudioSource.loop = false;
      _soundAudioSource.playOnAwake = false;
      return true;
    }

    public void Clear()
    {
      _backGroundAudioSource.Stop();
      _backGroundAudioSource.clip = null;
      _soundAudioSource.Stop();
      _soundAudioSource.clip = null;

      // Pending loads are dropped, so Tick no longer advances them.
      _loadingList.Clear();
    }

    //播放BackGround音乐
    public void PlayBackGroundMusic(string music)
    {
      if (music == null) return;
      // A missing preference counts as on. The switch is checked before the empty-string case, so
      // with music off an empty name does not stop the current track.
      int musicSwitch = PlayerPrefs.GetInt("GameMusic", 1);
      if (musicSwitch == 0)
      {
        return;
      }
      if (string.IsNullOrEmpty(music))
      {
        _backGroundAudioSource.Stop();
        _backGroundAudioSource.clip = null;
        return;
      }
      var coroutine = ResourceManager.instance.LoadAsset(music, (path, asset) =>
      {
        AudioClip clip = asset as AudioClip;
        // A clip equal to the current one is skipped, so asking again for the playing track does
        // not restart it.
        if (clip != null && _backGroundAudioSource.clip != clip)
        {
          _backGroundAudioSource.clip = clip;
          _backGroundAudioSource.volume = _bgMusicVolume;
          _backGroundAudioSource.Play();
        }
      });
      _loadingList.Add(coroutine);
    }

    public void StopBackGroundMusic()
    {
      _backGroundAudioSource.Stop();
      _backGroundAudioSource.clip = null;
    }

    //播放Sound的方法
    public void PlaySound(string sound)
    {
      if (sound == null) return;
      int soundSwitch = PlayerPrefs.GetInt("GameSound", 1);
      if (soundSwitch == 0)
      {
        return;
      }

      float volume = _uiSoundVolume;
      // Example: a path containing /Characters/ plays at the speech volume, and any other path
      // plays at the UI volume.
      if(sound.Contains("/Characters/"))
      {
        volume = _speechSoundVolume;
      }

      var coroutine = ResourceManager.instance.LoadAsset(sound, (path, asset) =>
      {
        _soundAudioSource.PlayOneShot(asset as AudioClip, volume);
      });

      _loadingList.Add(coroutine);
    }

    //播放Sound音乐重载
    public void PlaySound(Object sound) //--有的音效播放过一次后会从内存中销毁掉，找不到unload在哪,重载了一个方法
    {
      if (sound == null) return;
      int soundSwitch = PlayerPrefs.GetInt("GameSound", 1);
      if (soundSwitch == 0)
      {
        return;
      }
      // Plays at once without loading, at the effect volume, which starts at 0.3.
      _soundAudioSource.PlayOneShot(sound as AudioClip, _effectSoundVolume);
    }

    //停止Sound的方法
    public void StopSound()
    {
      _soundAudioSource.Stop();
    }

    public bool IsSoundPlaying()
    {
      return _soundAudioSource.isPlaying;
    }

    //Tick
    public void Tick()
    {
      foreach(IEnumerator coroutine in _loadingList)
      {
        if (!coroutine.MoveNext())
        {
          // Finished loads are gathered first, because removing from a List inside its own foreach
          // throws.
          _loadingList2Remove.Add(coroutine);
        }
      }
      foreach(IEnumerator coroutine in _loadingList2Remove)
      {
        _loadingList.Remove(coroutine);
      }
      _loadingList2Remove.Clear();
    }

    protected AudioManager()
    {
    }

    private GameObject _audioRoot = null;
    private AudioSource _backGroundAudioSource = null;
    private AudioSource _soundAudioSource = null;

    private float _bgMusicVolume = 0.6f;
    private float _uiSoundVolume = 1.0f;
    private float _speechSoundVolume = 1.0f;
    private float _effectSoundVolume = 0.3f;

    List<IEnumerator> _loadingList = new List<IEnumerator>();
    List<IEnumerator> _loadingList2Remove = new List<IEnumerator>();

  }
}
