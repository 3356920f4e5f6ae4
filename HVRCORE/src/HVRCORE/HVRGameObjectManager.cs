/*
 * Keeps one manager, made on first request, that maps each reported object's instance id to the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HVRCORE
{
    /// <summary>
    /// The objects DFX reported, by instance id.
    /// </summary>
    public class HVRGameObjectManager
    {
        private static HVRGameObjectManager _instance = null;
        private Dictionary<int, GameObject> mGameObjects = new Dictionary<int, GameObject>();

        public static HVRGameObjectManager getManagerInstance()
        {
            if (_instance == null)
            {
                _instance = new HVRGameObjectManager();
            }
            return _instance;
        }

        public void addGameObject(GameObject go)
        {
            // The indexer assigns rather than adds, so the same object reported twice still leaves
            // one entry.
            mGameObjects[go.GetInstanceID()] = go;
        }
    }
}
