/*
 * A pickup that sets its id in player.items to 1 and destroys itself, with an optional jumpscare.
 * When the PT preference is 1, Awake renames its GameObject to ptName.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public string ptName;
    public int id;
    public bool jumpscare;
    public Animator jumpscareAnim, flashlightAnim;
    public AudioSource jumpscareSound;

    private void Awake()
    {
        if(PlayerPrefs.GetInt("PT", 0) == 1)
        {
            this.gameObject.name = ptName;
        }
    }

    public void Get(Player player)
    {
        // The count is set to 1, not increased, so a second pickup with the same id does not
        // stack.
        player.items[id] = 1;

        if (jumpscare)
        {
            jumpscareAnim.SetTrigger("trigger");
            flashlightAnim.SetTrigger("flash");
            jumpscareSound.Play();
        }

        Destroy(this.gameObject);
    }
}
