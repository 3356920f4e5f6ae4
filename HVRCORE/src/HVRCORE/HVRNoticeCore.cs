namespace HVRCORE
{
    /// <summary>
    /// Notices from the system that the SDK shows: the thermal warning level.
    /// </summary>
    public class HVRNoticeCore
    {
        internal static int mThermalLevel = 0;
    }
}
