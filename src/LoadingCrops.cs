/*
 * Shows loading_crops_btn while this object's trigger overlaps a collider tagged LoadCrops, and
 * hides it again when they part.
 */
using UnityEngine;

public class LoadingCrops : MonoBehaviour
{
    public GameObject loading_crops_btn;
    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.transform.parent.tag);
        if (other.tag == "LoadCrops")
        {
            loading_crops_btn.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "LoadCrops")
        {
            loading_crops_btn.SetActive(false);
        }
    }
}
