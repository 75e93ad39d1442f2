// Stand-in for the native library's latitude, longitude and depth.
public struct LATLONDEPTH
{
    public double lat;
    public double lon;
    public double depth;
}
