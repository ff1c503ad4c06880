/*
 * A timed click minigame for a locked Door. While started, progress counts up. GenerateNewKey
 * picks a left or right click and gives the player 0.6 seconds of progress to press it. A wrong
 * button, a late press or a click with no open prompt calls Lose, which zeroes progress and resets
 * the animator. Unlock clears the door's lock and grants a Steam achievement, and Finish unpauses
 * the player and hides the UI. StartNew, GenerateNewKey, Unlock and Finish are public and are not
 * called within this class.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class Lockpicking : MonoBehaviour
{
    public float progress;
    float timeToPress;
    bool started, canPress;
    public Animator anim;
    int keyToPress;
    public Text directionText;
    public AudioSource sound, missSound;

    public GameObject lockUI;

    public Door door;

    private void OnEnable()
    {
        progress = 0;
        sound.Play();
        directionText.color = Color.white;
        directionText.gameObject.SetActive(false);
    }

    private void Update()
    {
        if(started)
        {
            progress += Time.deltaTime;
        }

        // A prompt generated at progress 2.0 sets timeToPress to 2.6, and if no correct press has
        // cleared canPress by then, Lose runs.
        if (progress >= timeToPress && canPress)
        {
            Lose();
        }


        if (Input.anyKeyDown)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                // A correct press only clears canPress to close the window, and progress keeps
                // running toward the next prompt.
                if(keyToPress == 0 && canPress)
                {
                    canPress = false;
                }

                else
                {
                    Lose();
                }
            }

            else if(Input.GetButtonDown("Fire2"))
            {
                if (keyToPress == 1 && canPress)
                {
                    canPress = false;
                }

                else
                {
                    Lose();
                }
            }

            else
            {
                // Any key other than Fire1 or Fire2 ends the attempt: after Lose it also hides the
                // prompt, unpauses the player and closes the lock UI.
                Lose();
                directionText.gameObject.SetActive(false);
                FindObjectOfType<Player>().paused = false;
                lockUI.SetActive(false);
            }
        }
    }


    public void StartNew()
    {
        started = true;
    }

    public void GenerateNewKey()
    {
        // Random.Range with int arguments excludes the upper bound, so keyToPress is 0 or 1.
        keyToPress = Random.Range(0, 2);
        if(keyToPress == 0)
        {
            directionText.text = "Left click!";
            if(PlayerPrefs.GetInt("PT", 0) == 1)
            {
                directionText.text = "Clique esquerdo!";
            }
            directionText.color = Color.white;
        }
        else
        {
            directionText.text = "Right click!";
            if (PlayerPrefs.GetInt("PT", 0) == 1)
            {
                directionText.text = "Clique direito!";
            }

            directionText.color = Color.white;
        }



        timeToPress = progress + 0.6f;

        canPress = true;

        // Turning the text off and on again re-enables it, so anything that runs on enable runs
        // again for each new prompt.
        directionText.gameObject.SetActive(false);
        directionText.gameObject.SetActive(true);
    }

    public void Unlock()
    {
        door.locked = false;
        if (!SteamManager.Initialized)
        { return; }
        SteamUserStats.SetAchievement("LOCKPICK");
        SteamUserStats.StoreStats();
    }
    public void Finish()
    {
        FindObjectOfType<Player>().paused = false;
        lockUI.SetActive(false);
    }

    private void Lose()
    {
        sound.Play();
        missSound.Play();
        // With progress at zero and started false, counting resumes only after StartNew is called
        // again.
        progress = 0;
        started = false;
        canPress = false;
        anim.SetTrigger("reset");
        directionText.text = "Missed!";
        if (PlayerPrefs.GetInt("PT", 0) == 1)
        {
            directionText.text = "Errou";
        }

        directionText.color = Color.red;
        directionText.gameObject.SetActive(false);
        directionText.gameObject.SetActive(true);
    }
}
