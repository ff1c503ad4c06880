/*
 * An object the player can use only while holding item toolId. It plays its animation and sound,
 * pauses the player and starts a coroutine. The coroutine may fade to black and teleport the
 * player, then either loads sceneID or fades back in. used blocks repeat uses unless canReuse is
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Object : MonoBehaviour
{
   public string ptName;
    public SceneFader fader;
    public int toolId;
    public float fadeSeconds, delay;
    public bool teleport; 
    public Vector3 coordinates;
    public Animator objectAnimation, objectFader;
    public AudioSource sound;
    public bool fade, changeScene, destroy, canReuse;
    public int sceneID;
    bool used;

    public void Use(Player player)
    {
        // Only a use with the tool counts, so a try without it leaves the object usable.
        if (!used)
        {
            if (player.items[toolId] > 0)
            {
                used = true;
                player.paused = true;
                StartCoroutine(FadeIn(player));
                objectAnimation.SetTrigger("use");
                sound.Play();
            }
        }
    }

    /// <summary>
    /// Sequence: wait delay, start the fade, wait fadeSeconds minus one, teleport, wait one more
    /// second, teleport again and unpause; with delay 0.5 and fadeSeconds 3, the player is unpaused
    /// 3.5 seconds after use.
    /// </summary>
    IEnumerator FadeIn(Player player)
    {
        yield return new WaitForSeconds(delay);
        if (fade)
            objectFader.SetBool("black", true);
        yield return new WaitForSeconds(fadeSeconds - 1f);
        if (teleport)
            player.transform.position = coordinates;
        yield return new WaitForSeconds(1f);
        if (teleport)
            player.transform.position = coordinates;
        player.paused = false;
        if (changeScene)
            fader.FadeToLevel(sceneID);
        else if (fade)
            objectFader.SetBool("black", false);

        if (canReuse)
            used = false;

        // Destroy(this) removes only this component and leaves the GameObject in place.
        if (destroy)
            Destroy(this);
    }
}
