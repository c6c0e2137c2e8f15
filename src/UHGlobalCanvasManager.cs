using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UHGlobalCanvasManager class. This is the backbone of the UHD dummy ad system.
/// The following class does all the work of showing a UHD Dummy ad unit using the Image and Button objects referenced on a UI Canvas.
/// 
/// First step:
///     Register this script to any unity canvas object and fill out the reference to the ad panel and to the Image and Button components that will later show the dummy image and its assigned button action.
/// 
/// Second Step:
///     The game object this script is attached to is never destroyed, "DontDestroyOnLoad" is called on it at Start.
///     The first instance registers itself as UHGlobalCanvasManager.instance at Awake.
/// 
/// LAST STEP:
/// Call showDummyAd() to show the UHD dummy ad unit. This function will pick a random dummy ad unit and display its sprite on the screen with its close button sprite.
/// </summary>

[AddComponentMenu("UHMobileNative/Ads/Global Canvas Manager")]
public class UHGlobalCanvasManager : MonoBehaviour
{
    //Global Unity Object
    public static UHGlobalCanvasManager instance;

    //UHD Hierarchy components
    [SerializeField] GameObject adPanel;
    [SerializeField] Button adImage;
    [SerializeField] Button closeButton;

    // All the dummy ad units include: an image, a close button image and a link for when the image is clicked
    // The close button will close this unit by default as part of the dummy unit.
    // This is all of them and they are managed by the Global Canvas Manager who can randomize them.
    public DummyAdUnit[] dummyUnits;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

	// Use this for initialization
	void Start ()
    {
        DontDestroyOnLoad(this.gameObject);
        adPanel.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    //Function to display ad.
    //Note that the button assigned to the close should also call for turning off the panel.
    public void showDummyAd()
    {
        //Check for problems that can prevent this function from being successful.
        if (dummyUnits.Length <= 0)
        {
            Debug.Log("No Dummy Ad Units created. aborting.");
            return;
        }

        if (adPanel.activeInHierarchy)
        {
            Debug.Log(" UHD Already showing Dummy Ad");
            return;
        }

        if (adImage.GetComponent<Image>() == null)
        {
            Debug.Log(" UHD Missing Image component on the adImage object. Aborting.");
            return;
        }

        if (closeButton.GetComponent<Image>() == null)
        {
            Debug.Log(" UHD Missing Image component on the closeButton object. Aborting.");
            return;
        }

        //Choose randomly a dummy ad unit to display
        int randIndex = Random.Range(0, dummyUnits.Length);
        Sprite          adTexture     = dummyUnits[randIndex].adImage;
        Sprite          closeTexture  = dummyUnits[randIndex].closeButtonImage;
        string                   ctu  = dummyUnits[randIndex].clickThroughURL;

        //Add textures to screen.
        adImage.GetComponent<Image>().sprite = adTexture;
        closeButton.GetComponent<Image>().sprite = closeTexture;

        //Drop the listeners of a previously shown unit.
        closeButton.onClick.RemoveAllListeners();
        adImage.onClick.RemoveAllListeners();

        closeButton.onClick.AddListener(
            delegate()
            {
                hideDummyAd();
            }
        );

        adImage.onClick.AddListener(
            delegate()
            {
                hideDummyAd();
                openURL(ctu);
            }
        );

        //Show it.
        adPanel.SetActive(true);
    }

    public void openURL(string ctu)
    {
        Debug.Log("Opening Ad: " + ctu);
        Application.OpenURL(ctu);

        hideDummyAd();
    }
    
    public void hideDummyAd()
    {
        adPanel.SetActive(false);
    }
}
