using UnityEngine;

public class HarvestingRoller : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (DataStorage.is_harvesting)
            transform.Rotate(Vector3.right * 10);
    }
}
