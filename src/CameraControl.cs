using UnityEngine;
using EVP;

public class CameraControl : MonoBehaviour
{
    //Makes the main camera follow the vehicle tagged Player
    public void SetCamera()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Camera.main.GetComponent<VehicleCameraController>().target = player.transform;
    }
}
