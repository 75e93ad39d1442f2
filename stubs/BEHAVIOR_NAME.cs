// Stand-in for the native library's behaviour name: a fixed-size, null-terminated char buffer.
public unsafe struct BEHAVIOR_NAME
{
    public const int SIZE = 32;
    public fixed sbyte sz[SIZE];
}
