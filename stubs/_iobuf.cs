// Stand-in for the C runtime's FILE: opaque, only ever handled through a pointer.
public struct _iobuf
{
}
