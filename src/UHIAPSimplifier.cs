using UnityEngine;
using UnityEngine.UI;
using Sdkbox;

/// <summary>
/// UHIAPSimplifier class.
/// This Script should be attached to any button that when pressed will initiate an IAP event in your app.
/// In the field you should enter the sku which was registered with the store.
/// at run time, when the button is pressed that purchase will be requested.
/// It's essential that you do not forget to call the restore purchases function so the game
/// knows about already purchased items.
/// </summary>
/// 

[RequireComponent(typeof(Button))]
[AddComponentMenu("UHMobileNative/InApp/InApp Button Handler")]
public class UHIAPSimplifier : MonoBehaviour
{
    [SerializeField]
    public string name;

    //Debug flags
    [Header("Debug")]
    [SerializeField]
    bool verboseLogging = false;
    [SerializeField]
    bool  enabled    = true;

	// Use this for initialization
	void Start ()
    {
        //exit function if it's turned off.
        if (!enabled) return;

        //Add action listener to the button.
        GetComponent<Button>().onClick.AddListener(
            delegate()
            {
                //Verbose log
                if (verboseLogging)
                    Debug.Log(" UHD Trying to purchase " + name);

                //Initiate the request to purchase.
                IAP.sdkbox_iap_purchase(name);
            }
        );
	}
}
