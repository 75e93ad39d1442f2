namespace mbs
{
    /// <summary>
    /// A behaviour transition of a species model.
    /// </summary>
    public struct mbsBEHTRAN
    {
    }
}
