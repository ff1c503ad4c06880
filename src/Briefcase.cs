/*
 * A three-digit combination lock. Interact shows the dial UI and pauses the player, InputNumber
 * steps one digit and rebuilds code, and Done opens the case when code equals correctCode. Update
 * copies the digits into their Text fields every frame and closes the UI on any key press other
 * than Fire1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Briefcase : MonoBehaviour
{
    public GameObject briefcaseUI;
    public int i1, i2, i3;
    public Text i1t, i2t, i3t;
    public string code, correctCode;

    private void Update()
    {
        i1t.text = i1.ToString();
        i2t.text = i2.ToString();
        i3t.text = i3.ToString();

        if (Input.anyKeyDown)
        {
            // Any key other than Fire1 closes the open UI and resumes the player, while Fire1
            // presses leave the UI open.
            if (!Input.GetButtonDown("Fire1"))
            {
                if (briefcaseUI.activeSelf)
                {
                    briefcaseUI.SetActive(false);
                    FindObjectOfType<Player>().LockCursor();
                    FindObjectOfType<Player>().paused = false;
                }
            }
        }
    }

    public void Interact()
    {
      briefcaseUI.SetActive(true);
      FindObjectOfType<Player>().UnlockCursor();
      FindObjectOfType<Player>().paused = true;
    }

    public void Done()
    {
        // Only InputNumber rebuilds code, so code keeps its inspector value until a digit has been
        // stepped.
        if (code == correctCode)
            Open();
    }
    void Open()
    {
        GetComponent<Animator>().SetTrigger("open");
        GetComponent<AudioSource>().Play();
        briefcaseUI.SetActive(false);
        FindObjectOfType<Player>().LockCursor();
        FindObjectOfType<Player>().paused = false;
        this.gameObject.tag = "Untagged";
        GetComponentInChildren<BoxCollider>().tag = "Untagged";
    }

    public void InputNumber(int index)
    {
        if (index == 1)
        {
            i1++;
            // Each digit wraps from 9 back to 0: 9 is incremented to 10 and then reset to 0.
            if (i1 >= 10)
                i1 = 0;
        }
        if(index == 2)
        {
            i2++;
            if (i2 >= 10)
                i2 = 0;
        }
        if (index == 3)
        {
            i3++;
            if (i3 >= 10)
                i3 = 0;
        }
        // Digits are joined without separators, so 0, 4 and 7 give "047".
        code = i1.ToString() + i2.ToString() + i3.ToString();

    }
}
