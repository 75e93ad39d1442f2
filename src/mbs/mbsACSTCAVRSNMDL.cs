namespace mbs
{
    /// <summary>
    /// A species model's acoustic aversion.
    /// </summary>
    public struct mbsACSTCAVRSNMDL
    {
    }
}
