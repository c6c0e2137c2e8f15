/*
 * Acts as a trigger zone for the player's collider. A zone tagged Finish opens GameManager panel 3
 * (failure), and any other zone opens panel 5 (completion).
 */
using UnityEngine;

public class Parking : MonoBehaviour
{
    private GameManager manager;
    // Use this for initialization
    void Start()
    {
        manager = GameObject.Find("EventHandling").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Checks the entering collider's parent for the Player tag.
        if (other.transform.parent.tag == "Player" && tag == "Finish")
        {
            manager.ActivePanel(3);
        }
        else if (other.transform.parent.tag == "Player")
        {
            manager.ActivePanel(5);
        }

    }
}
