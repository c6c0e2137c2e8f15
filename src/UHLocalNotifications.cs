using System;
using UnityEngine;

/// <summary>
/// 
/// UHLocalNotifications class.
/// Add this script to an immortal object so you don't have to call it every time you need it.
/// Fill out the displays, set a delay time, and either send the notification manually by calling this script
/// or check the "callAutomatically" flag.
/// 
/// If you call it manually, use the sendNotification() function.
/// 
/// Very simple Button Script:
/// 
/// void OnMouseDown(){
///  FindObjectOfType<UHLocalNotifications>().sendNotification();
/// }
/// </summary>
/// 

public class UHLocalNotifications : MonoBehaviour
{

    //Presets
    public string[] notificaitonText;

    public bool looped = false;

    //How long to wait before the notification is sent to the OS
    [Header("Delay")]
    [Range(0, 30)]
    public int days;
    [Range(0, 23)]
    public int hours;
    [Range(0,59)]
    public int minutes;
    [Range(0,59)]
    public int seconds;

    //Set to true to call this script automatically at Awake
    public bool callAutomatically = false;

    //Registration conditions
    [Header("Extra Values")]
    public bool autoBlock = false;

    //Data
    [Header("Data")]
    public string gameTitle = "Test Game";

    //Private Method to handle player prefs interactions
    int LoopingIndex
    {
        set
        {
            //Wrap the value around the texts.
            value = value < 0 ? notificaitonText.Length : value;
            value = value >= notificaitonText.Length ? 0 : value;

            //Set 
            PlayerPrefs.SetInt("UH_NOTIFICATION_INDEX", value);
        }
        get
        {
            return PlayerPrefs.GetInt("UH_NOTIFICATION_INDEX") % notificaitonText.Length;
        }
    }

    //This is where the call to call automatically occurs.
    void Awake()
    {
        //Send the notification automatically if toggled.
        if(callAutomatically)
            sendNotification();
    }

    //Private method to manage player prefs state
    int registeredDate
    {
        get
        {
            return PlayerPrefs.GetInt("UH_NOTIFICATION_REGISTERED_DATE");
        }
        set
        {
            PlayerPrefs.SetInt("UH_NOTIFICATION_REGISTERED_DATE", value);
        }
    }

    //This function is public to allow for manual calls.
    public void sendNotification()
    {
        //Check for invalid Call
        if (notificaitonText.Length <= 0)
            return;

        //Check if already registered a notification today.
        if (autoBlock)
        {
            if (registeredDate == (int)(System.DateTime.Today.Ticks / TimeSpan.TicksPerDay))
            {
                Debug.Log(" UHD Local notification already registered for the current date.");
                return;
            }
        }
        //Update New date.
        registeredDate = (int)(System.DateTime.Today.Ticks / TimeSpan.TicksPerDay);

        //Extract title name if not provided
        if (gameTitle == string.Empty)
        {
            string[] folders = Application.dataPath.Split('/');
            gameTitle     = folders[folders.Length - 2];
        }

        //Register notification.
        //Select text to display
        string notificationText = notificaitonText[looped ? LoopingIndex : UnityEngine.Random.Range(0, notificaitonText.Length)];

        LocalNotification.SendNotification(
                                           new TimeSpan(days, hours, minutes, seconds), 
                                           gameTitle, 
                                           notificationText, 
                                           Color.black, 
                                           true,  //Sound
                                           true,  //Vibrate
                                           false, //Light
                                           string.Empty //Big icon struct
                                           );


        //Verbose
        Debug.Log(
                 " UHD Local Notification Registered For Project [" + gameTitle + "] " +
                 "At [" + days +         " days, "    +
                   hours +      " Hours, " +
                   minutes +    " minutes, " +
                   seconds +    " seconds.]"
                 );

        //Update Loop index.
        LoopingIndex++;
    }
}
