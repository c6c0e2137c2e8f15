/*
 * Loads the next scene by build index in the background, starting the icon cycle and hiding the
 * banner while it waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    public RandomIconsHandling random_icons;

    // Use this for initialization
    IEnumerator Start()
    {
        AsyncOperation async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        random_icons.StartUpdateIcon();
        UHMobileNative.instance.hideBanner();
        yield return async;

    }

}
