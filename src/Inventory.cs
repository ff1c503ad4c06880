/*
 * Hides its inventory slot whenever it is enabled while the player holds none of item slotID.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public Player player;
    public int slotID;
    void OnEnable()
    {
        if(player.items[slotID] == 0)
        {
            this.gameObject.SetActive(false);
        }
    }
}
