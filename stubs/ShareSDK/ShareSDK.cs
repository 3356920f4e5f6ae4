// Stand-in for the ShareSDK Unity plug-in: only its namespace, which the game imports without
// calling anything in it.
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK : MonoBehaviour
    {
    }
}
