// Stand-in for the pieces of the C++ runtime that std.StringBuffer calls: std::string's
// assign(source, pos, count) and the delete of what it allocated. A StringBuffer is 28 bytes: text
// of up to 15 characters lies inline at its start; longer text lies on the heap, and the first four
// bytes hold an int handle to it, as a 64-bit pointer does not fit there. Size is at +16, capacity
// at +20.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using std;

internal static unsafe class Module1
{
    static readonly Dictionary<int, IntPtr> heap = new Dictionary<int, IntPtr>();
    static int lastHandle;

    static uint Capacity(StringBuffer* S)
    {
        return *(uint*)((byte*)S + 20);
    }

    static byte* Text(StringBuffer* S)
    {
        if (Capacity(S) < 16u) return (byte*)S;
        lock (heap) return (byte*)heap[*(int*)S];
    }

    public static void assign(StringBuffer* Target, StringBuffer* Source, uint Pos, uint Count)
    {
        uint size = *(uint*)((byte*)Source + 16);
        if (Pos > size) throw new ArgumentOutOfRangeException("Pos");
        byte[] text = new byte[Math.Min(Count, size - Pos)];
        Marshal.Copy((IntPtr)(Text(Source) + Pos), text, 0, text.Length);

        uint length = (uint)text.Length;
        if (length > Capacity(Target))
        {
            IntPtr block = (IntPtr)CBase.operator_new(length + 1);
            if (IntPtr.Zero == block) throw new OutOfMemoryException();
            int handle;
            lock (heap)
            {
                handle = ++lastHandle;
                heap[handle] = block;
            }
            if (16u <= Capacity(Target)) delete(*(int*)Target);
            *(int*)Target = handle;
            *(uint*)((byte*)Target + 20) = length;
        }
        Marshal.Copy(text, 0, (IntPtr)Text(Target), text.Length);
        Text(Target)[length] = 0;
        *(uint*)((byte*)Target + 16) = length;
    }

    public static void delete(int Handle)
    {
        IntPtr block;
        lock (heap)
        {
            block = heap[Handle];
            heap.Remove(Handle);
        }
        CBase.operator_delete((void*)block);
    }
}
