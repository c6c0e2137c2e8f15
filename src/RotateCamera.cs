/*
 * Orbits the camera around the player after a win. It starts at the pose of the player's LastView
 * child, turns 40 degrees per second, and reverses direction above level 2. GameManager's
 * six-second wait gives about 240 degrees before the dialogue.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public GameObject player;
    GameObject view_start_point;
    Vector3 direction;

    // Use this for initialization
    void Start()
    {
        view_start_point = GameObject.FindGameObjectWithTag("Player").transform.FindChild("LastView").gameObject;
        transform.position = view_start_point.transform.position;
        transform.rotation = view_start_point.transform.rotation;
        player = GameObject.FindGameObjectWithTag("Player");
        if (DataStorage.current_level > 2)
            direction = -Vector3.up;
        else
            direction = Vector3.up;
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(player.transform.position, direction, 40 * Time.deltaTime);
    }
}
