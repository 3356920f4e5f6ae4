/*
 * Searches AndroidDevice's public methods by reflection for one named VRDeviceUseOwnSurface; if
 * found it is invoked with no target or arguments and true is returned, otherwise false.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Android;


public class CheckVersion
{
    public static bool CheckCanUseGfxDeviceAdvanceFrameGLES()
    {
        MethodInfo[] methods = typeof(AndroidDevice).GetMethods();
        foreach (MethodInfo mi in methods)
        {
            if (mi.Name == "VRDeviceUseOwnSurface")
            {
                Debug.Log("use VRDeviceUseOwnSurface");
                mi.Invoke(null, null);
                return true;
            }
        }
        Debug.Log("no use VRDeviceUseOwnSurface");
        return false;
    }
}
