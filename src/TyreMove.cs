using UnityEngine;

public class TyreMove : MonoBehaviour 
{
	void Start () 
    {
	}

	void Update ()
    {
        // Turns 3 degrees per frame about the negative local z axis, so the spin rate follows the
        // frame rate.
        transform.Rotate(-Vector3.forward * 3f);
	}
}
