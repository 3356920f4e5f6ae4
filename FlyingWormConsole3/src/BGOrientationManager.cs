using System;
using System.Collections.Generic;
using UnityEngine;

public class BGOrientationManager : Singleton<BGOrientationManager>
{
    public Dictionary<OrientationType, GameObject> m_orientationAll = new Dictionary<OrientationType, GameObject>();

    /// <summary>
    /// Loads one prefab for each enum value, and values with no prefab are logged and left out.
    /// </summary>
    public void InitOrientation()
    {
        //using reflectioon aprr, to push reasourse to list.   represent model 

        foreach (OrientationType md in Enum.GetValues(typeof(OrientationType)))
        {
            GameObject mdType = CommonMeth.LoadOrientation(md);
            if (mdType != null)
            {
                m_orientationAll[md] = mdType;
            }
            else
            {
                Debug.LogError("No this  m_orientationAll. " + md);
            }

        }
    }

    public GameObject CrateToOritatiuon(OrientationType pan)
    {

        GameObject swordPanTran = null;
        if (m_orientationAll.ContainsKey(pan))
        {
            // Returns the stored prefab itself, not a copy, so callers must instantiate it.
            swordPanTran = m_orientationAll[pan];
        }

        return swordPanTran;
    }

}
