// Stand-in for the native library's latitude and longitude pair.
public struct LATLON
{
    public double lat;
    public double lon;
}
