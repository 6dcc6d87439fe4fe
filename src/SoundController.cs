using UnityEngine;

public class SoundController : Singleton<SoundController>
{
    public AudioClip HomeSound;
    public AudioClip Click;
    public AudioClip BgSound;
    public AudioClip Gameover;
    public AudioClip GameWin;
    public AudioClip Jump;
    public AudioClip HitMushroom;
    public AudioClip PlayerDie;
    public AudioClip ChuiOng;
    public AudioClip Fire;
    public AudioClip HitCoin;
    public AudioSource Background;
    public AudioSource Effect;

    public void PlayBackgroundSound(AudioClip clip, bool loop = true)
    {
        Background.clip = clip;
        Background.loop = loop;
        Background.Play();
    }

    public void PlayerSound(AudioClip clip)
    {
        Effect.PlayOneShot(clip);
    }
}
