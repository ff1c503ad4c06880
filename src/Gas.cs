/*
 * A gas trap started by a trigger. Entering the collider starts the leak, which shuts and locks
 * the linked door. After howLong seconds the fader loads scene 6 unless StopLeak has run first.
 * StopLeak, called from Door.Unlock on a gas door, shows the blood object, stops the particles,
 * fades the sound out and grants a Steam achievement.
 */
using UnityEngine;
using Steamworks;


public class Gas : MonoBehaviour
{
    public float howLong;
    public ParticleSystem gas;
    public AudioSource sound;
    public Door door;
    public SceneFader fader;
    public bool started;
    bool stopped;
    float timeSinceStart;
    public GameObject blood;


    void Update()
    {
        // The timer runs from the start, but StartLeak resets it, so only the time since the leak
        // began is compared with howLong.
        timeSinceStart += Time.deltaTime;

        if (!stopped)
        {
            if(started)
            {
                if (timeSinceStart >= howLong)
                {
                    Die();
                }
            }
        }

        if(stopped)
        {
            // At 0.15 per second, sound at full volume fades to silence in about 6.7 seconds.
            sound.volume -= 0.15f * Time.deltaTime;
        }
    }

    public void StopLeak()
    {
        blood.SetActive(true);
        stopped = true;
        gas.Stop();
        if (!SteamManager.Initialized)
        { return; }
        SteamUserStats.SetAchievement("ESCAPE");
        SteamUserStats.StoreStats();
    }

    private void Die()
    {
        fader.FadeToLevel(6);
    }

    private void StartLeak()
    {
        timeSinceStart = 0;
        started = true;
        // Setting open to true first makes Door.Interact toggle the door closed, and locked is set
        // afterwards so that the call takes the unlocked branch.
        door.open = true;
        door.Interact(FindObjectOfType<Player>());
        door.locked = true;
        gas.Play();
        sound.Play();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!started)
        {
            StartLeak();
        }
    }
}
