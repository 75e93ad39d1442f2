// Stand-in for the native library's pod leader types.
public enum PODTYPE
{
    pt_ANIMAT,
    pt_FOCALPOINT
}
