/*
 * Prepares the scene for the current level and mode and switches the farming tools the player
 * attaches. Start resets the shared DataStorage tool flags and shows the level's attachment point,
 * field patches or crop stock. Later calls to TaskControlActive and to the Plough, Planter, Spray
 * and Harvesting switches write those flags, and TractorCollision reads them to decide whether
 * contacts count as progress. LoadingCrops freezes the player vehicle, reveals stock piles over
 * time in a coroutine, and then asks TargetsHandling on the same object for the next target.
 */
using UnityEngine;
using System.Collections;
using EVP;

public class TaskControls : MonoBehaviour 
{
    public GameObject[] cultivatior;
    public GameObject[] planter;
    public GameObject[] spray;
    public GameObject[] harvesting;
    public GameObject plough;
    public GameObject planter_particles;
    public GameObject spray_particles;
    public GameObject[] fields;
    public GameObject[] attaching_point;
    public GameObject loading_crops_btn;
    public GameObject[] loading_crops_indicator;
    public GameObject[] loading_crops_particle;
    public GameObject[] stock;
    public GameObject[] trolly_parking;
    public GameObject[] loading_indicator;
    public GameObject[] patches;
    public Material[] materials;

    TargetsHandling target_handling;
    GameObject player; 

    void Start()
    {
        // These are static fields, so they keep their values across scene loads. A flag left true
        // from an earlier level would let TractorCollision count progress before any tool is used.
        DataStorage.is_plough = false;
        DataStorage.is_planter = false;
        DataStorage.is_spray = false;
        DataStorage.is_harvesting = false;

        target_handling = GetComponent<TargetsHandling>();
        // VehicleControl.Awake tags the chosen vehicle as Player, and Unity runs Awake before any
        // Start in a loaded scene, so this lookup finds it.
        player = GameObject.FindGameObjectWithTag("Player");

        if (DataStorage.current_level < 3)
        {
            attaching_point[DataStorage.current_level].SetActive(true);

            if (DataStorage.current_level == 1)
            {
                // On level 1, only the patch for the current mode gets materials[0].
                patches[DataStorage.current_mode].GetComponent<MeshRenderer>().material = materials[0];
            }   
            else if (DataStorage.current_level == 2)
            {
                // On level 2, the field for the mode is shown, its patch gets materials[1] in mode
                // 0 or materials[2] in mode 1, and the field is moved and flattened along one
                // axis.
                fields[DataStorage.current_mode].SetActive(true);
                if (DataStorage.current_mode == 0)
                {
                    patches[DataStorage.current_mode].GetComponent<MeshRenderer>().material = materials[1];
                    fields[0].transform.position = new Vector3(0f, 0.7f, 0f);
                    fields[0].transform.localScale = new Vector3(1f, 0.3f, 1f);
                }
                else
                {
                    patches[DataStorage.current_mode].GetComponent<MeshRenderer>().material = materials[2];
                    fields[1].transform.position = new Vector3(fields[1].transform.position.x, 1.2f, fields[1].transform.position.z);
                    fields[1].transform.localScale = new Vector3(1f, 1f, 0.3f);
                }

                // Switching off every child's BoxCollider stops those children from raising
                // trigger events in this field.
                for (int i = 0; i < fields[DataStorage.current_mode].transform.childCount; i++)
                    fields[DataStorage.current_mode].transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
            }
        }
        else if (DataStorage.current_level == 3)
        {
            harvesting[1].SetActive(true);
            fields[DataStorage.current_mode].SetActive(true);
        }
        else if (DataStorage.current_level == 4)
        {
            loading_indicator[0].SetActive(true);
            loading_indicator[1].SetActive(true);
        }
        else if (DataStorage.current_level == 5)
        {
            trolly_parking[1].SetActive(true);

            int stock_index = DataStorage.current_mode;

            // Stock piles are interleaved by mode: mode 0 uses 0, 2 and 4, and mode 1 uses 1, 3
            // and 5. Level 5 therefore starts with all three piles of its mode already loaded.
            for (int i = 0; i < 3; i++)
	 	    {
                 stock[stock_index].SetActive(true);
                 stock_index += 2;
	        }           
        }
    }


    /// <summary>
    /// Shows element 1 of the current level's tool on levels 0 to 2. Any other level shows nothing.
    /// </summary>
    public void TaskControlActive()
    {
        if (DataStorage.current_level == 0)
        {
            cultivatior[1].SetActive(true);
        }

        if (DataStorage.current_level == 1)
        {
            planter[1].SetActive(true);
        }

        if (DataStorage.current_level == 2)
        {
            spray[1].SetActive(true);
        }
    }

    /// <summary>
    /// true lowers the plough to height 0.35 and levels it. false lifts it to 0.75 with a 25 degree
    /// tilt. Elements 1 and 0 are set to opposite states, so only one of them is visible at a time.
    /// </summary>
    public void Plough(bool value)
    {
        if (value)
        {
            plough.transform.localPosition = new Vector3(0f, 0.35f,-2.5f);
            plough.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        }
        else
        {
            plough.transform.localPosition = new Vector3(0f, 0.75f, -2.5f);
            plough.transform.localRotation = Quaternion.Euler(new Vector3(25f, 0f, 0f));
        }
         
        cultivatior[1].SetActive(!value);
        DataStorage.is_plough = value;
        cultivatior[0].SetActive(value);
    }

    public void Planter(bool value)
    {
        planter[1].SetActive(!value);
        DataStorage.is_planter = value; 
        planter[0].SetActive(value);
        planter_particles.SetActive(value);
    }

    public void Spray(bool value)
    {
        spray[1].SetActive(!value);
        DataStorage.is_spray = value;
        spray[0].SetActive(value);
        spray_particles.SetActive(value);
    }

    public void Harvesting(bool value)
    {
        harvesting[1].SetActive(!value);
        DataStorage.is_harvesting = value;
        harvesting[0].SetActive(value);
    }


    /// <summary>
    /// Hides the button and both indicators, freezes the player through RigidbodyPause, and starts
    /// the particle effect for the current mode.
    /// </summary>
    public void LoadingCrops()
    {
        loading_crops_btn.SetActive(false);
        player.GetComponent<RigidbodyPause>().pause = true;
        loading_crops_indicator[0].SetActive(false);
        loading_crops_indicator[1].SetActive(false);
        loading_crops_particle[DataStorage.current_mode].SetActive(true);

        StartCoroutine(wait());
    }

    /// <summary>
    /// Reveals the three piles of the mode with the same interleaved indices as Start, one every
    /// 1.5 s, so loading takes 4.5 s. It then unfreezes the vehicle, shows the trolley parking
    /// marker and moves the target on.
    /// </summary>
    IEnumerator wait()
    {
        int stock_index = DataStorage.current_mode;

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1.5f);

            stock[stock_index].SetActive(true);
            stock_index += 2;
        }

        loading_crops_particle[DataStorage.current_mode].SetActive(false);
        player.GetComponent<RigidbodyPause>().pause = false;
        trolly_parking[0].SetActive(true);        
        target_handling.SetTarget();
    }
}
