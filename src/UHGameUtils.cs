/*
 * Keeps a single UHGameUtils reachable through the static instance and opens store pages. Awake
 * destroys the whole GameObject of any later copy, so other components on that object go with it.
 */
using UnityEngine;

public class UHGameUtils : MonoBehaviour
 {
    public static UHGameUtils instance;
	[Header("Android")]
    public string androidStoreURL = string.Empty;
    public string bundleIdentifier = string.Empty;
	[Header("iOS")]
	public string iosStoreURL = string.Empty;
	public string appId = string.Empty;
    
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.Log(" UHD another instance of UHGameUtils found, deleting object with name: " + gameObject.name);
            Destroy(gameObject);
        }
    }
	
	/* opens the rate us link */
  
	public void rateUsLink()
	{
        string link = string.Empty;

            // An empty bundleIdentifier falls back to the app's own identifier, which is saved in
            // the field for later calls. The link is the Android store listing for that
            // identifier, with English as the page language.
            if (bundleIdentifier == string.Empty)
            {
                bundleIdentifier = Application.bundleIdentifier;
            }

            link = "https://play.google.com/store/apps/details?id=" + bundleIdentifier + "&hl=en";

        Application.OpenURL(link);
    }

    /* opens the more apps link */

    public void moreAppsLink()
    {
        // Opens androidStoreURL exactly as set in the Inspector.
        Application.OpenURL(androidStoreURL);
    }
}
