/*
 * Keeps a process-wide static list of extra eye cameras, which components add when they start and
 * remove when they are destroyed, and lets other code read it by count and index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HVRCORE
{
    public class HVRExtCamContainer
    {
        static List<HVRExtCamCore> _mCameras = new List<HVRExtCamCore>();

        internal static void AddExtCamera(HVRExtCamCore _cam)
        {
            _mCameras.Add(_cam);
        }

        internal static void RemoveExtCamera(HVRExtCamCore _cam)
        {
            _mCameras.Remove(_cam);
        }

        internal static int GetNums()
        {
            return _mCameras.Count;
        }

        internal static HVRExtCamCore GetExtCamera(int index)
        {
            // An index outside 0 to Count-1 returns null instead of throwing, so a caller looping
            // up to GetNums() reaches each registered camera.
            if (index < 0 || index >= _mCameras.Count)
            {
                return null;
            }
            else
            {
                return _mCameras[index];
            }
        }
    }
}
