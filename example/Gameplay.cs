/*
 * Scene 4, gameplay, set up in code as the editor would have saved it: EventHandling with its
 * scripts, the three vehicles, the main camera, the fields, crops, loading point and parking
 * places, the in-game controls and the nine dialogue panels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EVP;

public static partial class Scenes
{
    /// <summary>
    /// Builds the gameplay scene and fills the scripts' fields with the objects it makes.
    /// DataStorage.current_mode and current_level are read only once, for the objective text, so
    /// they must already hold the wanted values when this runs.
    /// </summary>
    static void GameplayScene()
    {
        // Every script of the scene sits on this one object. Program's wheel command finds
        // SteeringWheel here and takes the wheel's centre from this object's position.
        GameObject handling = Obj("EventHandling");
        GameManager manager = handling.AddComponent<GameManager>();
        VehicleControl vehicle = handling.AddComponent<VehicleControl>();
        SoundManager sound = handling.AddComponent<SoundManager>();
        TimeSystem time = handling.AddComponent<TimeSystem>();
        ProgressBar progress = handling.AddComponent<ProgressBar>();
        TaskControls task = handling.AddComponent<TaskControls>();
        TargetsHandling targets = handling.AddComponent<TargetsHandling>();
        handling.AddComponent<CameraControl>();
        handling.AddComponent<SteeringWheel>();
        manager.vehicle_control = vehicle;

        // Sounds
        sound.audio_source = Sounds(handling, "Music", "Sound", "Engine");
        sound.clips = new[] { Clip("button"), Clip("collision"), Clip("level_complete"), Clip("level_fail"), Clip("horn"), Clip("alert") };
        // Sounds returns sources in the order of its names, so index 2 is the Engine source. The
        // vehicle script plays through a source that SoundManager also holds.
        vehicle.audio_source = sound.audio_source[2];

        // The world
        GameObject camera = Obj("MainCamera");
        // Camera.main finds the camera by this tag. Program's show command reads the camera
        // position through Camera.main.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 5f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<VehicleCameraController>();
        // RotateCamera is added disabled.
        camera.AddComponent<RotateCamera>().enabled = false;
        GameObject water = Obj("Water");
        water.AddComponent<MeshRenderer>();
        water.AddComponent<Water>();

        GameObject lands = Obj("Lands");
        GameObject parkings = Obj("Parkings");
        // The three tractor starts are 10 apart along z at x 0: z 0, -10 and -20. Place sets world
        // positions at y 0.
        vehicle.tractor_positions = new[] { Place("TractorStart1", 0f, 0f), Place("TractorStart2", 0f, -10f), Place("TractorStart3", 0f, -20f) };
        vehicle.vehicle_pos = new[] { Place("HarvesterSpot1", 55f, 5f), Place("HarvesterSpot2", 55f, -5f) };
        // The six targets by index are: 0 plough stand, 1 planter stand, 2 sprayer stand, 3 wheat
        // land, 4 loading point and 5. Index 5 stays null here and is filled further down, once
        // the trolley parkings exist.
        targets.first_target = new[] { Place("PloughStand", 10f, 0f).transform, Place("PlanterStand", 10f, 10f).transform, Place("SprayerStand", 10f, 20f).transform,
            Trigger("WheatLand", lands, "Cultivation", 0f, 50f).transform, Place("LoadingPoint", 60f, 0f).transform, null };
        // The rice land is a separate target at x -50, tagged Cultivation like the wheat land.
        targets.rice_target = Trigger("RiceLand", lands, "Cultivation", -50f, 50f).transform;

        // Ten triggers tagged Planting go under Crops at local x 2, 4 and so on up to 20. Crop5,
        // for example, sits at local (10, 0, 0).
        GameObject crops = Place("Crops", 0f, 50f);
        for (int i = 1; i <= 10; i++)
            Trigger("Crop" + i, crops, "Planting", i * 2f, 0f);
        task.fields = new[] { Place("WheatCrop", 0f, 50f), Place("RiceCrop", -50f, 50f) };
        // Each field starts inactive and gets three untagged Row triggers at local z 3, 6 and 9.
        // The rows are active themselves but stay out of the live scene until their field is
        // switched on.
        foreach (GameObject field in task.fields)
        {
            field.SetActive(false);
            for (int i = 1; i <= 3; i++)
                Trigger("Row" + i, field, "Untagged", 0f, i * 3f);
        }
        // The patches sit at the same positions as the two fields and start with a material named
        // soil. task.materials holds three more materials, identified only by name.
        task.patches = new[] { Place("WheatPatch", 0f, 50f), Place("RicePatch", -50f, 50f) };
        foreach (GameObject patch in task.patches)
            patch.AddComponent<MeshRenderer>().material.name = "soil";
        task.materials = new[] { new Material { name = "sown_soil" }, new Material { name = "wheat_sprayed" }, new Material { name = "rice_sprayed" } };

        // Both parkings carry Parking and differ only in place and tag; WrongParking is the one
        // tagged Finish.
        Trigger("HarvesterParking", parkings, "Untagged", 30f, 0f).AddComponent<Parking>();
        Trigger("WrongParking", parkings, "Finish", 30f, -20f).AddComponent<Parking>();
        // The LoadCrops trigger sits at the loading point's local origin, as a child of
        // first_target[4].
        Trigger("LoadCrops", targets.first_target[4].gameObject, "LoadCrops", 0f, 0f);
        // Both particle objects start inactive under the loading point, with wheat at index 0 and
        // rice at index 1.
        task.loading_crops_particle = new[] { Obj("WheatLoading", targets.first_target[4].gameObject, false), Obj("RiceLoading", targets.first_target[4].gameObject, false) };
        // With a null parent these markers are root objects, and both start hidden.
        task.loading_indicator = new[] { Img("LoadingMarker1", null, "loading_marker", false).gameObject, Img("LoadingMarker2", null, "loading_arrow", false).gameObject };
        // Both fields refer to the same array object, so a marker reached through either one is
        // the same GameObject.
        task.loading_crops_indicator = task.loading_indicator;
        // The two trolley parkings sit at local (60, 30) and (60, -30) under Parkings. Each one
        // gets Parking in the loop below and is switched off there.
        task.trolly_parking = new[] { Trigger("TrolleyParking", parkings, "Untagged", 60f, 30f), Trigger("TrolleyParking2", parkings, "Untagged", 60f, -30f) };
        foreach (GameObject parking in task.trolly_parking)
        {
            parking.AddComponent<Parking>();
            parking.SetActive(false);
        }
        // Both assignments read trolly_parking, so they must stay after the array is built above.
        // Index 5 of first_target is the second trolley parking.
        targets.parking = task.trolly_parking[0].transform;
        targets.first_target[5] = task.trolly_parking[1].transform;

        // The vehicles
        GameObject tractor = Vehicle("Tractor", 0f);
        GameObject harvester = Vehicle("Harvester", 20f);
        GameObject trolley = Vehicle("TrolleyTractor", 40f);
        // The index order is tractor 0, harvester 1, trolley 2. The indicators below follow the
        // same order.
        vehicle.vehicles = new[] { tractor, harvester, trolley };
        // Select is lazy, and ToArray runs it once, giving one inactive Arrow child per vehicle.
        // Enumerating the Select again would create further arrows.
        targets.indicators = new[] { tractor, harvester, trolley }.Select(v => Obj("Arrow", v, false)).ToArray();
        foreach (GameObject indicator in targets.indicators)
            indicator.AddComponent<PlayerTarget>();

        // Child 0 is Tools only because Vehicle creates Tools before its other children.
        // Reordering Vehicle would hang the plough and particles on another object.
        GameObject tools = tractor.transform.GetChild(0).gameObject;
        // The plough is itself active but lives inside the inactive Tools, so it shows only once
        // Tools is switched on.
        task.plough = Obj("Plough", tools);
        task.planter_particles = Obj("PlanterParticles", tools, false);
        task.spray_particles = Obj("SprayParticles", tools, false);
        GameObject skid = Obj("SkidLine");
        skid.AddComponent<LineRenderer>();
        // The SkidLine object is handed to Engine.Prefab, and the result becomes the tractor
        // collision script's prefab.
        tractor.AddComponent<TractorCollision>().prefab = Engine.Prefab(skid);
        Obj("Roller", harvester).AddComponent<HarvestingRoller>();
        // Even indexes are wheat piles and odd ones rice piles, numbered by i / 2 + 1. So i = 0
        // gives WheatPile1, i = 3 gives RicePile2 and i = 5 gives RicePile3. All of them start
        // hidden on the trolley.
        task.stock = new GameObject[6];
        for (int i = 0; i < 6; i++)
            task.stock[i] = Obj((i % 2 == 0 ? "WheatPile" : "RicePile") + (i / 2 + 1), trolley, false);

        // The controls
        GameObject hud = Obj("HUD");
        manager.generic_controls = Obj("GenericControls", hud);
        // Pause goes through ControlsHandling like the dialogue buttons, while Reset calls the
        // vehicle script directly.
        Btn("Pause", manager.generic_controls, () => manager.ControlsHandling("Pause"));
        Btn("Reset", manager.generic_controls, vehicle.Reset);
        time.timer = Txt("Timer", hud, string.Empty);
        time.game_play_medals = new[] { Img("Medal1", hud, "medal"), Img("Medal2", hud, "medal"), Img("Medal3", hud, "medal") }.Select(m => m.gameObject).ToArray();
        progress.progress_bar_parent = Obj("ProgressBar", hud);
        progress.progress_bar = Img("ProgressFill", progress.progress_bar_parent, "progress");
        // The fill starts at 0, so show prints fill 0.00 until ProgressBar changes it.
        progress.progress_bar.fillAmount = 0f;

        manager.vehicle_controls = Obj("VehicleControls", hud);
        GameObject pedals = Obj("Pedals", manager.vehicle_controls);
        // Each control sets an input on press and puts it back to 0 on release. The brake uses -1
        // on the same input as the accelerator, and the handbrake and steering work the same way.
        Hold("Accelerator", pedals, () => vehicle.VelocityInput(1), () => vehicle.VelocityInput(0));
        Hold("Brake", pedals, () => vehicle.VelocityInput(-1), () => vehicle.VelocityInput(0));
        Hold("Handbrake", manager.vehicle_controls, () => vehicle.HandBrake(1), () => vehicle.HandBrake(0));
        Hold("Left", manager.vehicle_controls, () => vehicle.SteerInput(-1), () => vehicle.SteerInput(0));
        Hold("Right", manager.vehicle_controls, () => vehicle.SteerInput(1), () => vehicle.SteerInput(0));
        // This image's name is what Program's wheel command checks before it drives the wheel.
        Img("SteeringWheel", manager.vehicle_controls, "steering_wheel");
        Img("TiltSign", manager.vehicle_controls, "tilt");

        // The three attach buttons start hidden and get no listener here. The loop below adds one
        // to each.
        task.attaching_point = new[] { "AttachPlough", "AttachPlanter", "AttachSprayer" }.Select(name => Btn(name, hud, null, false).gameObject).ToArray();
        foreach (GameObject point in task.attaching_point)
        {
            // On click the lambda turns the task controls on first, then moves the targets on,
            // then hides the button it was added to.
            GameObject attach = point;
            attach.GetComponent<Button>().onClick.AddListener(() =>
            {
                task.TaskControlActive();
                targets.SetTarget();
                attach.SetActive(false);
            });
        }
        // Every button made by Pair starts hidden; the tool method is called with false for the
        // first name and true for the second.
        task.cultivatior = Pair(hud, "PloughUp", "PloughDown", task.Plough);
        task.planter = Pair(hud, "PlanterOff", "PlanterOn", task.Planter);
        task.spray = Pair(hud, "SprayOff", "SprayOn", task.Spray);
        task.harvesting = Pair(hud, "HarvestOff", "HarvestOn", task.Harvesting);
        // The same Load button object goes both to TaskControls and to the trolley's LoadingCrops.
        task.loading_crops_btn = Btn("Load", hud, task.LoadingCrops, false).gameObject;
        trolley.AddComponent<LoadingCrops>().loading_crops_btn = task.loading_crops_btn;

        // The dialogue panels, by index
        manager.dialogues = Obj("Dialogues");
        string[] panels = { "PausePanel", "MoreTimePanel", "ObjectivePanel", "FailedPanel", "TimeUpPanel", "CompletePanel", "RatePanel", "AllDonePanel", "PopUpPanel" };
        // Only ObjectivePanel starts active, so the objective is the first panel shown. The panel
        // indexes follow the names array, from PausePanel at 0 to PopUpPanel at 8.
        GameObject[] panel = panels.Select(name => Obj(name, manager.dialogues, name == "ObjectivePanel")).ToArray();
        // The icons script lives on Dialogues, but its three icon buttons are placed in
        // AllDonePanel.
        manager.random_icons = Icons(manager.dialogues, panel[7]);

        // These three buttons send their own names to ControlsHandling.
        foreach (string name in new[] { "Resume", "Restart", "Home" })
            Handler(manager, name, panel[0]);
        // The control choices send their position, "0", "1" or "2", instead of a name. The
        // unpressed and pressed sprite arrays below use the same order.
        manager.pause_btns = new[] { "ArrowsChoice", "WheelChoice", "TiltChoice" }.Select((name, i) => Handler(manager, name, panel[0], i.ToString())).ToArray();
        manager.pause_btn_unpressed = Sprites("arrows", "steering_wheel", "tilt");
        manager.pause_btn_pressed = Sprites("arrows_pressed", "steering_wheel_pressed", "tilt_pressed");
        sound.music_slider = Sld("MusicSlider", panel[0], sound.MusicVolume);
        sound.sound_slider = Sld("SoundSlider", panel[0], sound.Soundvolume);

        Txt("Message", panel[1], "Time is up! Watch a video for 60 more seconds?");
        Handler(manager, "WatchVideo", panel[1]);
        Handler(manager, "CancelVideo", panel[1]);
        // Mode 0 picks the wheat list and any other mode the rice list. The level indexes a
        // six-entry array, so it must be 0 to 5.
        Txt("Objective", panel[2], DataStorage.current_mode == 0 ? wheat_objectives[DataStorage.current_level] : rice_objectives[DataStorage.current_level]);
        Handler(manager, "Ok", panel[2]);
        Txt("Message", panel[3], "Wrong parking! Level failed.");
        Txt("Message", panel[4], "Time is up! Level failed.");
        // The failed panel (3) and the time-up panel (4) get the same Restart and Home pair.
        for (int i = 3; i <= 4; i++)
        {
            Handler(manager, "Restart", panel[i]);
            Handler(manager, "Home", panel[i]);
        }
        Txt("Message", panel[5], "Level complete!");
        // The time text starts empty, to be written by TimeSystem.
        time.game_over_time = Txt("Time", panel[5], string.Empty);
        time.level_complete_medals = new[] { "Medal1", "Medal2", "Medal3" }.Select(name => Img(name, panel[5], "medal").gameObject).ToArray();
        foreach (string name in new[] { "Next", "Restart", "Home" })
            Handler(manager, name, panel[5]);
        Txt("Message", panel[6], "Enjoying the game? Rate us!");
        Handler(manager, "Rate", panel[6]);
        Handler(manager, "Dismiss", panel[6]);
        Txt("Message", panel[7], "You have finished every level!");
        Handler(manager, "Home", panel[7]);
        // The four PopUp buttons start hidden; CancelPopup stays visible.
        for (int i = 1; i <= 4; i++)
            Handler(manager, "PopUp" + i, panel[8]).SetActive(false);
        Handler(manager, "CancelPopup", panel[8]);

        // There are six times, as many as each objective list has entries; the fourth and fifth
        // are 150 and the sixth is 90.
        time.required_time = new[] { 120f, 120f, 120f, 150f, 150f, 90f };
    }

    /// <summary>
    /// Makes a root object placed in world space at height 0.
    /// </summary>
    static GameObject Place(string name, float x, float z)
    {
        GameObject go = Obj(name);
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>
    /// Makes a child with a box collider, placed relative to its parent. Crop3 under Crops, for
    /// example, lands at local (6, 0, 0).
    /// </summary>
    static GameObject Trigger(string name, GameObject parent, string tag, float x, float z)
    {
        GameObject go = Obj(name, parent);
        go.tag = tag;
        go.transform.localPosition = new Vector3(x, 0f, z);
        go.AddComponent<BoxCollider>();
        return go;
    }

    // A vehicle: its tools (child 0), body collider, wheels and the last view of the orbiting camera.
    static GameObject Vehicle(string name, float x)
    {
        GameObject go = Place(name, x, 0f);
        go.AddComponent<Rigidbody>();
        go.AddComponent<RigidbodyPause>();
        // The controller is added disabled, so none of the three vehicles starts with it running.
        go.AddComponent<VehicleController>().enabled = false;
        Obj("Tools", go, false);
        Obj("Body", go).AddComponent<BoxCollider>();
        Obj("Wheels", go).AddComponent<TyreMove>();
        // The LastView child sits 6 up and 12 behind the vehicle in its local space.
        Obj("LastView", go).transform.localPosition = new Vector3(0f, 6f, -12f);
        return go;
    }

    // A tool's button pair: element 1 starts the tool and element 0 stops it.
    static GameObject[] Pair(GameObject parent, string stop, string start, System.Action<bool> tool)
    {
        return new[] { Btn(stop, parent, () => tool(false), false).gameObject, Btn(start, parent, () => tool(true), false).gameObject };
    }

    /// <summary>
    /// With no argument the button sends its own name: Handler(manager, "Home", p) sends "Home",
    /// while an argument of "1" sends "1".
    /// </summary>
    static GameObject Handler(GameManager manager, string name, GameObject parent, string argument = null)
    {
        return Btn(name, parent, () => manager.ControlsHandling(argument ?? name)).gameObject;
    }

    /// <summary>
    /// The sprite is the lowercased name, so "Accelerator" shows "accelerator". No Button is added,
    /// so Program reaches these only through hold and free, not click.
    /// </summary>
    static void Hold(string name, GameObject parent, UnityAction down, UnityAction up)
    {
        HoldButton button = Img(name, parent, name.ToLowerInvariant()).gameObject.AddComponent<HoldButton>();
        button.down.AddListener(down);
        button.up.AddListener(up);
    }
}

/// <summary>The editor's event trigger on a button that acts while held: pointer down and up.</summary>
public class HoldButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Both events are created up front, so listeners can be added straight after AddComponent.
    /// </summary>
    public UnityEvent down = new UnityEvent();
    public UnityEvent up = new UnityEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        down.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        up.Invoke();
    }
}
