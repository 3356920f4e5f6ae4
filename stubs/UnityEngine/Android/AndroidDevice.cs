// Stand-in for the Unity engine: UnityEngine.Android.AndroidDevice, a plain class (the game probes it by reflection).
namespace UnityEngine.Android
{
    public class AndroidDevice
    {
    }
}
