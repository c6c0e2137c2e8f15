/*
 * Stand-in for the vehicle-physics asset (namespace EVP). No physics engine: while enabled and not
 * paused, speed follows the throttle toward a top speed, the handbrake slows it to a stop, steering
 * turns the vehicle while it moves, and the transform moves by its speed each frame.
 */
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput;
        public float steerInput;
        public float handbrakeInput;
        public float speed;

        public float maxSpeed = 10f;
        public float acceleration = 4f;
        public float brakeDeceleration = 12f;
        public float turnRate = 45f;

        void Update()
        {
            RigidbodyPause rigidbodyPause = GetComponent<RigidbodyPause>();
            if (rigidbodyPause != null && rigidbodyPause.pause)
            {
                speed = 0f;
                return;
            }

            if (handbrakeInput > 0f)
                speed = Mathf.MoveTowards(speed, 0f, brakeDeceleration * handbrakeInput * Time.deltaTime);
            else
                speed = Mathf.MoveTowards(speed, Mathf.Clamp(throttleInput, -1f, 1f) * maxSpeed, acceleration * Time.deltaTime);

            // Turning needs motion, and reverses with it, as a car's front wheels do.
            float grip = Mathf.Clamp(speed / 2f, -1f, 1f);
            transform.Rotate(new Vector3(0f, Mathf.Clamp(steerInput, -1f, 1f) * turnRate * grip * Time.deltaTime, 0f));
            transform.position = transform.position + transform.forward * speed * Time.deltaTime;
        }
    }

    /// <summary>While pause is true the vehicle is held still.</summary>
    public class RigidbodyPause : MonoBehaviour
    {
        public bool pause;
    }

    /// <summary>Follows its target from behind and above while enabled.</summary>
    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
        public float distance = 8f;
        public float height = 3f;

        void LateUpdate()
        {
            if (target == null)
                return;
            transform.position = target.position - target.forward * distance + Vector3.up * height;
            transform.LookAt(target);
        }
    }
}
