/*
 * Holds a note's sprite, which Awake replaces with ptSprite when PT is 1. The first PlayMusic call
 * plays musicSource when music is set.
 */
using UnityEngine;
using Steamworks;

public class Paper : MonoBehaviour
{
    public Sprite sprite, ptSprite;
    public bool music, playSound;
    public AudioSource musicSource;
    bool played;

    private void Awake()
    {
        if(PlayerPrefs.GetInt("PT", 0) == 1)
        {
            sprite = ptSprite;
        }
    }

    public void PlayMusic()
    {
        if(music)
        {
            if(!played)
                musicSource.Play();
        }
        // played is set on every call, even when music is false, so the music can start at most
        // once.
        played = true;
    }
}
