/*
 * Turns the tractor's trigger contacts into field progress. Entering a Cultivation trigger starts
 * a new skid line and samples the tractor's position every 0.1 s while the plough is down and the
 * vehicle is moving. Entering a Planting trigger while the planter or spray is on destroys that
 * trigger. Both paths share count, report its fraction to ProgressBar and call LevelComplete when
 * the goal is reached.
 */
using UnityEngine;

public class TractorCollision : MonoBehaviour 
{
    public GameObject prefab;

    GameObject skid;
    VehicleControl vehicle_control;

    ProgressBar bar;

    LineRenderer line_renderer;
    int index;

    int count;

	void Start () 
    {
        // Both components are looked up on the object named EventHandling.
        vehicle_control = GameObject.Find("EventHandling").GetComponent<VehicleControl>();
        bar = GameObject.Find("EventHandling").GetComponent<ProgressBar>();
	}
	
	void Update () 
    {
	    
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cultivation")
        {
            GenerateSkid();
            ProcessStart();
        }
        else if (other.tag == "Planting" && (DataStorage.is_planter || DataStorage.is_spray))
        {
            Destroy(other.gameObject);
            count++; 

            if (DataStorage.current_mode == 0)
            {
                // count * 2 is an int multiplication done before the float division: 3 pickups
                // give 6 / 10f = 0.6. Mode 0 completes after 5 pickups, mode 1 after 10.
                bar.UpdateProgress(count * 2/ 10f);
                if (count == 5)
                {
                    bar.LevelComplete();
                }

            }
            else if (DataStorage.current_mode == 1)
            {
                bar.UpdateProgress(count/ 10f);
                if (count == 10)
                {
                    bar.LevelComplete();
                }                           
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cultivation")
        {
            // Leaving the strip stops sampling but keeps count, so progress carries over. Entering
            // again starts a fresh skid object.
            CancelInvoke();
        }
    }

    void GenerateSkid()
    {
        skid = Instantiate(prefab);
        skid.transform.rotation = Quaternion.Euler(new Vector3(-90f, 0f,0f));

        line_renderer = skid.GetComponent<LineRenderer>();
        index = 0;
    }

    void ProcessStart()
    {
        InvokeRepeating("SkidGenerate", 0.1f, 0.1f);
    }

    void SkidGenerate()
    {
       if (DataStorage.is_plough && vehicle_control.VehicleCheck())
       {
           
            // Each sample adds one vertex at the tractor's x and z, with height fixed at 1.1.
            line_renderer.SetVertexCount(index + 1);
            Vector3 lineposition = new Vector3(transform.position.x, 1.1f, transform.position.z);
            line_renderer.SetPosition(index, lineposition);

            index++;
            count++;

            // At 0.1 s per sample, mode 0 needs 100 moving samples, about 10 s, and mode 1 needs
            // 200. CancelInvoke stops further samples after completion.
            if (DataStorage.current_mode == 0)
            {
                bar.UpdateProgress(count/ 100f);
                if (count >= 100)
                {
                    CancelInvoke();
                    bar.LevelComplete();
                }
            }
            else if (DataStorage.current_mode == 1)
            {
                bar.UpdateProgress(count / 200f);
                if (count >= 200)
                {
                    CancelInvoke();
                    bar.LevelComplete();
                }
            }

            
           Debug.Log(count);
       }
    }
}
