/*
 * A door that toggles open and closed on interaction, with a one-second cooldown between toggles.
 * A locked door is opened through Unlock when the player holds the item at keyId. Otherwise it
 * hands itself to the lockpicking UI when canLockpick is set and item 2 is held, or it plays the
 * locked sound. Unlock also stops the gas leak when gasDoor is set, and the first opening of a
 * jumpscare door fires its scare once.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public bool open, locked, canLockpick, gasDoor, jumpscare;
    public int keyId;

    public AudioSource audio;
    public AudioClip[] sounds;
    private Animator anim;
    private bool used;
    private float timeSinceLastInteraction;
    public Animator jumpscareAnim, flashlightAnim;
    public AudioSource jumpscareSound;
    public GameObject lockpickUI;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        timeSinceLastInteraction += Time.deltaTime;
    }

    public void Interact(Player player)
    {

        // The timer starts at zero, so interactions in the first second after load are ignored;
        // only a toggle resets it, so locked attempts are never throttled.
        if (timeSinceLastInteraction < 1)
        {
            return;
        }
        if (locked)
        {
            // player.items is indexed by item id, and a count above zero means the item is held.
            if (player.items[keyId] > 0)
            {
                Unlock();
                return;
            }

            if (canLockpick)
            {
                if (player.items[2] > 0)
                {
                    player.paused = true;
                    lockpickUI.SetActive(true);
                    // The lockpicking component gets a reference to this door so that it can clear
                    // locked when the lock is picked.
                    lockpickUI.GetComponentInChildren<Lockpicking>().door = this;
                    return;
                }
            }

            else
            {
                // Index 3 of sounds plays both on a failed locked attempt and in Unlock; indexes 0
                // and 1 are the open and close sounds.
                audio.PlayOneShot(sounds[3]);
            }
        }
        else
        {
            open = !open;
            anim.SetBool("open", open);
            timeSinceLastInteraction = 0;
            if (open)
            {
                audio.PlayOneShot(sounds[0]);
                // used stays true after the first scare, so the jumpscare fires only on the first
                // opening.
                if (!used)
                {
                    if (jumpscare)
                    {
                        used = true;
                        jumpscareAnim.SetTrigger("trigger");
                        flashlightAnim.SetTrigger("slowFlash");
                        jumpscareSound.Play();
                    }
                }
            }
            else
            {
                audio.PlayOneShot(sounds[1]);
            }

        }
    }

    /// <summary>
    /// Unlock opens the door directly and does not reset the interaction cooldown.
    /// </summary>
    public void Unlock()
    {
        locked = false;
        audio.PlayOneShot(sounds[3]);
        open = true;
        anim.SetBool("open", open);
        audio.PlayOneShot(sounds[0]);

        if (gasDoor)
            FindObjectOfType<Gas>().StopLeak();

    }
}
