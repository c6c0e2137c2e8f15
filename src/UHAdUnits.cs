/*
 * Holds the configured ad units and looks them up by id, which each unit keeps in its androidID
 * field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sdkbox;
using Analytics;

[System.Serializable]
public class UHAdUnits 
{
    //All ad unit groups
    public List<UHAdUnit> adUnits = new List<UHAdUnit>();

    public string[] idArray()
    {
        List<string> ids = new List<string>();
        foreach (UHAdUnit unit in adUnits)
        {
            ids.Add(unit.id);
        }

        return ids.ToArray();
    }

    /// <summary>
    /// Scans the list in order and returns the first unit whose id matches, or null if none does,
    /// so a repeated id hides later units.
    /// </summary>
    public UHAdUnit adUnitWithId(string id)
    {
        foreach (UHAdUnit unit in adUnits)
        {
            if (id == unit.id)
                return unit;
        }
        return null;
    }
}
