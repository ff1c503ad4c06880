using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    /// <summary>
    /// items counts what the player holds, indexed by item id; doors read their key id here.
    /// </summary>
    public int[] items = new int[10];
    public bool paused;
    public float sensitivity, reach = 3f;
    public Text aimText;
    public GameObject inventory;
    public Inventory[] slots;
    public Image noteView;
    public AudioSource paperSound;

    private void Start()
    {
        // Menu stores the sensitivity, 300 until its slider is moved.
        sensitivity = PlayerPrefs.GetFloat("sens", 300f);
        LockCursor();
    }

    private void Update()
    {
        if (paused)
            return;

        // A note stays up until the next key, and that key does nothing else.
        if (noteView.gameObject.activeSelf)
        {
            if (Input.anyKeyDown)
                noteView.gameObject.SetActive(false);
            return;
        }

        Vector3 turn = new Vector3(-Input.GetAxis("Mouse Y"), Input.GetAxis("Mouse X"), 0);
        transform.eulerAngles += turn * (sensitivity * Time.deltaTime);

        RaycastHit hit;
        string label = "";
        if (Physics.Raycast(transform.position, transform.forward, out hit, reach))
        {
            // Items take their Portuguese name on waking; Objects keep theirs and show ptName here.
            Object aimed = hit.collider.GetComponent<Object>();
            label = PlayerPrefs.GetInt("PT", 0) == 1 && aimed != null ? aimed.ptName : hit.collider.name;
        }
        aimText.text = label;

        if (Input.GetButtonDown("Fire1") && hit.collider != null)
        {
            switch (hit.collider.tag)
            {
                case "Door": hit.collider.GetComponent<Door>().Interact(this); break;
                case "Item": hit.collider.GetComponent<Item>().Get(this); break;
                case "Object": hit.collider.GetComponent<Object>().Use(this); break;
                case "Briefcase": hit.collider.GetComponent<Briefcase>().Interact(); break;
                case "Paper": Read(hit.collider.GetComponent<Paper>()); break;
            }
        }

        if (Input.GetKeyDown("tab"))
        {
            // Every slot is shown again before the panel opens, so each one checks anew whether
            // its item is held.
            if (!inventory.activeSelf)
            {
                foreach (Inventory slot in slots)
                    slot.gameObject.SetActive(true);
            }
            inventory.SetActive(!inventory.activeSelf);
        }
    }

    void Read(Paper paper)
    {
        noteView.sprite = paper.sprite;
        noteView.gameObject.SetActive(true);
        if (paper.playSound)
            paperSound.Play();
        paper.PlayMusic();
    }

    public void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void UnlockCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
