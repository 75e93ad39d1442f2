namespace mbs
{
    /// <summary>
    /// An animat's position: latitude and longitude in degrees, depth in meters.
    /// </summary>
    public struct mbsPosition
    {
        public double latitude;
        public double longitude;
        public double depth;
    }
}
