using System;
using System.Runtime.InteropServices;

// Stand-in for the C++ runtime's operator new and delete: the native heap.
internal static unsafe class CBase
{
    /// <summary>
    /// Returns null when the memory can't be had, and a usable pointer for 0 bytes.
    /// </summary>
    public static void* operator_new(uint Size)
    {
        try
        {
            return (void*)Marshal.AllocHGlobal((IntPtr)Math.Max(1L, Size));
        }
        catch (OutOfMemoryException)
        {
            return null;
        }
    }

    public static void operator_delete(void* Block)
    {
        Marshal.FreeHGlobal((IntPtr)Block);
    }
}
