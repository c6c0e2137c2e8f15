using UnityEngine;

public class PlayerTarget : MonoBehaviour
{
    public Transform target;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
            transform.LookAt(target);
    }
}
