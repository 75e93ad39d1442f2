// Stand-in for the native library's 88-byte animat state record of the binary output file.
public struct ANIMATSTATE_FILEOUT
{
    public int animatID;
    public int clock;
    public double lat;
    public double lon;
    public float depth;
    public float bearing;
    public float diveRate;
    public float travelRate;
    public float aeCmltve;
    public float aeMoment;
    public float aeRelAngle;
    public float aeTimeAvrt;
    public float bathymetryDepth;
    public float salinity;
    public float temperature;
    public int packedData;
    public float targetDepth;
    public float calcDepth;
    public float xDistance;
    public float yDistance;
}
