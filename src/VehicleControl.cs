/*
 * Chooses the vehicle for the level and feeds stored UI input into its EVP VehicleController every
 * frame. Awake tags one vehicle as Player and enables its controller, so other scripts can find it
 * by tag in Start. Start and PlayerManage cache the controller, rigidbody and steering wheel and
 * set the camera. The public input handlers only store values, and Update applies them, smooths
 * steering and adjusts engine audio.
 */
using UnityEngine;
using EVP;

public class VehicleControl : MonoBehaviour 
{
    public GameObject[] vehicles;
    public GameObject[] vehicle_pos;
    public GameObject[] tractor_positions;
    public AudioSource audio_source;

    GameObject player;


    CameraControl camera_view;
    VehicleController vc;
    SteeringWheel steer_wheel;

    Rigidbody vehicle_rigidbody;

    float velocity;
    float steer_value;
    int handbrake_input;

    int input_choice;

    bool is_game_over;

    float smoothed_steer;

    void Awake()
    {
        // The three branches cover every level number, so -1 is always replaced before it is used
        // as an index.
        int vehicle_index = -1;

        if (DataStorage.current_level < 3)
        {
            vehicle_index = 0;

            vehicles[0].transform.GetChild(0).gameObject.SetActive(true);
            vehicles[0].transform.position = tractor_positions[DataStorage.current_level].transform.position;
            vehicles[0].transform.rotation = tractor_positions[DataStorage.current_level].transform.rotation;
        }
        else if (DataStorage.current_level == 3)
        {
            vehicle_index = 1;
        }
        else if (DataStorage.current_level > 3)
        {
            // On levels above 3, vehicles[1] is moved to the spawn point for the mode and frozen,
            // while vehicles[2] becomes the player.
            vehicles[1].transform.position = vehicle_pos[DataStorage.current_mode].transform.position;
            vehicles[1].GetComponent<RigidbodyPause>().pause = true;

            vehicle_index = 2;
        }

        vehicles[vehicle_index].tag = "Player";
        vehicles[vehicle_index].GetComponent<VehicleController>().enabled = true;
    }

    void Start()
    {
        camera_view = GetComponent<CameraControl>();

        PlayerManage();               
    }

    public void PlayerManage()
    {
        steer_wheel = GetComponent<SteeringWheel>();

        // Finds whichever object carries the Player tag at the time of the call.
        player = GameObject.FindGameObjectWithTag("Player");
        vc = player.GetComponent<VehicleController>();
        vehicle_rigidbody = player.GetComponent<Rigidbody>();

        camera_view.SetCamera();
    }

    void Update()
    {
        
        if (vc != null)
        {
            vc.throttleInput = velocity;
            vc.handbrakeInput = handbrake_input;

            if (input_choice == (int)DataStorage.SteeringInputChoice.Button)
            {
                // Moves 5% of the remaining gap each frame: going from 0 toward 1 gives 0.05 after
                // one frame and about 0.40 after ten. The rate depends on frame rate.
                smoothed_steer = Mathf.Lerp(smoothed_steer, steer_value, 0.05f);
                vc.steerInput = smoothed_steer;
            }
            else if (input_choice == (int)DataStorage.SteeringInputChoice.SteeringWheel)
            {
               // Steering-wheel values are applied directly, without smoothing.
               vc.steerInput = steer_wheel.GetClampedValue();
            }
            else if (input_choice == (int)DataStorage.SteeringInputChoice.Acceleration)
            {
                smoothed_steer = Mathf.Lerp(smoothed_steer, Input.acceleration.x, 0.05f);
                vc.steerInput = smoothed_steer;
            }

            //Setting the volume and pitch of the audiosource
            if (!is_game_over)
            {
                // Volume eases toward the full setting only while throttle is exactly 1 or -1, and
                // toward a quarter of it otherwise, at 0.5% of the gap per frame.
                if (velocity == 1f || velocity == -1f)
                {
                    audio_source.volume = Mathf.Lerp
                        (audio_source.volume, DataStorage.SoundVolume(), 0.005f);
                }                   
                else
                {
                    audio_source.volume = Mathf.Lerp
                        (audio_source.volume, DataStorage.SoundVolume()/4f, 0.005f);
                } 

                // Negative speed means reversing, which raises the pitch to 1.1.
                if (vc.speed >= 0)
                    audio_source.pitch = 1;
                else if (vc.speed < 0)
                    audio_source.pitch = 1.1f;

            }      
        }
    }

    public void VelocityInput(int value)
    {
        velocity = value;
    }

    /// <summary>
    /// true freezes the engine volume and pitch at their current values.
    /// </summary>
    public void StopAudioSource(bool value)
    {
        is_game_over = value;
    }

    public void SteerInput(int value)
    {
        steer_value = value;
    }

    public void HandBrake(int value)
    {
        handbrake_input = value;
    }

    public void SteeringInputChoice(int value)
    {
        input_choice = value;
    }

    public void Reset()
    {
        // Zeroes the rotation and keeps the position, for example to set an overturned vehicle
        // upright.
        player.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
    }

    /// <summary>
    /// Returns true only when the controller's speed is above 1. It needs vc, which is set in
    /// Start.
    /// </summary>
    public bool VehicleCheck()
    {
        Debug.Log(vc.speed);
        if (vc.speed > 1)
        {
            return true;
        }

        return false;
    }
}
