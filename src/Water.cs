/*
 * Scrolls the material's main texture horizontally. The offset grows with Time.time at
 * scroll_speed units per second.
 */
using UnityEngine;

public class Water : MonoBehaviour
{

    public Renderer rend;
    public float scroll_speed = 0.5f;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        float offset = Time.time * scroll_speed;

        // Reading renderer.material gives this renderer its own material instance, so other
        // objects sharing the material do not scroll.
        rend.material.mainTextureOffset = new Vector2(offset, 0f);
    }
}
