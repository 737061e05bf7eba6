/*
 * Wraps two AudioSources: one plays looping or one-time BGM picked by track index, and the other
 * plays sound effects as one-shots. bgmtrack and bgmloopf are parallel arrays indexed by the same
 * track number.
 */
using UnityEngine;

// 音楽

public class SoundManager : MonoBehaviour
{
    // BGMの楽曲
    public AudioClip[] bgmtrack;

    // SEの音
    public AudioClip[] setrack;

    // 楽曲側のループフラグ<INSPECTOR>
    public bool[] bgmloopf;

    // AudioSource系
    public AudioSource bgmSource;
    public AudioSource seSource;

    // Start is called before the first frame update
    void Start()
    {

    }

    // BGMを再生
    public void bgmPlay(int track, float vol)
    {
        bgmSource.clip = bgmtrack[track];
        bgmSource.volume = vol;
        // bgmloopf must be at least as long as bgmtrack, or this index fails for the higher
        // tracks.
        bgmSource.loop = bgmloopf[track];
        bgmSource.Play();
    }

    // BGMのVolume変更
    public void bgmVolC(float vol)
    {
        bgmSource.volume = vol;
    }

    // BGMを停止
    public void bgmStop()
    {
        bgmSource.Stop();
    }

    // BGMが再生されているかどうかの確認用
    public bool bgmCheck()
    {
        return bgmSource.isPlaying;
    }

    // SEを再生
    public void sePlay(int track, float vol)
    {
        // PlayOneShot layers the effect over any already playing and leaves seSource.clip
        // unchanged.
        seSource.PlayOneShot(setrack[track], vol);
    }
}
