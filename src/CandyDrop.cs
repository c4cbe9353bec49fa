/*
 * Counts candies that fall off through this trigger, using the tag of the tdi text as the counter
 * and its text for the warning. Each CB collider that enters is retagged DB and its parent DCandy,
 * then tdi steps one tag from Do0 toward Do5. The sixth drop sets M1, shows the pm panel and
 * writes the game-over title.
 */
using UnityEngine;
using UnityEngine.UI;

public class CandyDrop : MonoBehaviour
{

    public Text tdi;
    public GameObject pm;
    public Text tt; public Text t1; public Text t2; public Text t3;
    public Text av; public Text dr;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("CB"))
        {
            // Once retagged, the same collider no longer matches CB, so one candy is never counted
            // twice.
            other.tag = "DB";
            other.transform.parent.gameObject.tag = "DCandy";

            // A tag outside Do0 to Do5, such as M1, matches no branch and leaves the counter and
            // text unchanged.
            if (tdi.tag == "Do0")
            {
                tdi.tag = "Do1"; tdi.text = "Ohh ! Slow down... Don't drop them down.\n Only 5 extra candies left !";
            }
            else if (tdi.tag == "Do1")
            {
                tdi.tag = "Do2"; tdi.text = "Ohh ! Slow down... Don't drop them down.\n Only 4 extra candies left !";
            }
            else if (tdi.tag == "Do2")
            {
                tdi.tag = "Do3"; tdi.text = "Ohh ! Slow down... Don't drop them down.\n Only 3 extra candies left !";
            }
            else if (tdi.tag == "Do3")
            {
                tdi.tag = "Do4"; tdi.text = "Ohh ! Slow down... Don't drop them down.\n Only 2 extra candies left !";
            }
            else if (tdi.tag == "Do4")
            {
                tdi.tag = "Do5"; tdi.text = "Ohh ! Slow down... Don't drop them down.\n Only ONE extra candy left !!!";
            }
            else if (tdi.tag == "Do5")
            {
                // CarCs ignores every tree trigger once its hint text carries the M1 tag.
                tdi.tag = "M1"; tdi.text = "Sorry dear :( You have dropped down more than 6 candies.\nNow you not able to lightup all trees. Restart game in Pause Menu.";
                fulllost();
            }
        }
    }

    private void fulllost()
    {
        pm.SetActive(true);
        tt.text = "Game Over"; t1.text = string.Empty; t3.text = string.Empty;
    }
}
