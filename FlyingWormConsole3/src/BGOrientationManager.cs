/*
 * Holds one prefab per OrientationType, loaded by InitOrientation. The dictionary is public and is
 * read directly by BGDataReadManager.CreatModelsPos, so InitOrientation must run before boards
 * spawn. CrateToOritatiuon returns the stored prefab, or null for a type with none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BGOrientationManager : Singleton<BGOrientationManager>
{
    public Dictionary<OrientationType, GameObject> m_orientationAll = new Dictionary<OrientationType, GameObject>();

    public void InitOrientation()
    {
        //using reflectioon aprr, to push reasourse to list.   represent model 

        foreach (OrientationType orientation in Enum.GetValues(typeof(OrientationType)))
        {
            GameObject orientationPrefab = CommonMeth.LoadOrientation(orientation);
            if (orientationPrefab != null)
            {
                // An orientation whose prefab fails to load is logged and left out, and lookups
                // for it give null.
                m_orientationAll[orientation] = orientationPrefab;
            }
            else
            {
                Debug.LogError("No this  m_orientationAll. " + orientation);
            }

        }
    }

    public GameObject CrateToOritatiuon(OrientationType pan)
    {

        GameObject orientationPrefab = null;
        if (m_orientationAll.ContainsKey(pan))
        {
            orientationPrefab = m_orientationAll[pan];
        }

        return orientationPrefab;
    }

}
