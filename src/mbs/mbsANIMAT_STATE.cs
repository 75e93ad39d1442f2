namespace mbs
{
    /// <summary>
    /// One animat's state at one moment, as read from the binary output file.
    /// </summary>
    public struct mbsANIMAT_STATE
    {
        public double lat;
        public double lon;
        public double depth;
        public double bearing;
        public double diveRate;
        public double travelRate;
        public double aeCmltve;
        public double aeMoment;
        public double aeRelAngle;
        public double aeTimeAvrt;
        public double bathymetryDepth;
        public double salinity;
        public double temperature;
        public uint packedData;
        public double targetDepth;
        public double calcDepth;
        public double xDistance;
        public double yDistance;
    }
}
