namespace HVRCORE
{
    /// <summary>
    /// Whether the volume UI is showing; HVRRenderMgrCore then updates the UI layer textures.
    /// </summary>
    public class HVRVolumeControlCore
    {
        public static bool isShowVolume = false;
    }
}
