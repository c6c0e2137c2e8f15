/*
 * The on-screen steering wheel. While the player holds it, turning the pointer around the wheel's
 * centre turns the wheel, limited to maximum_angle either way; the angle shows on this object's
 * transform. Once released, the wheel turns back to the centre at release_speed degrees a second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SteeringWheel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float maximum_angle = 200f;
    public float release_speed = 300f;

    float wheel_angle;
    float pointer_angle;
    bool is_held;

    void Update()
    {
        if (!is_held && wheel_angle != 0f)
        {
            wheel_angle = Mathf.MoveTowards(wheel_angle, 0f, release_speed * Time.deltaTime);
        }

        transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -wheel_angle));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        is_held = true;
        pointer_angle = PointerAngle(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        float angle = PointerAngle(eventData.position);

        // Clockwise is positive, so the pointer's angle falls as the wheel turns right.
        wheel_angle = Mathf.Clamp(wheel_angle - Mathf.DeltaAngle(pointer_angle, angle), -maximum_angle, maximum_angle);
        pointer_angle = angle;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        is_held = false;
    }

    public float GetClampedValue()
    {
        return wheel_angle / maximum_angle;
    }

    float PointerAngle(Vector2 position)
    {
        Vector2 offset = position - (Vector2)transform.position;
        return Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
    }
}
