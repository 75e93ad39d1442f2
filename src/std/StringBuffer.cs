/*
 * Sets up and tears down a 28-byte buffer through raw pointers; both methods leave it in an empty
 * state with 15 at offset 20, 0 at offset 16 and a zero first byte.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    [UnsafeValueType]
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    internal struct StringBuffer
    {
        [SpecialName]
        public unsafe static void Initialize(StringBuffer* target, StringBuffer* source)
        {
            *(int*)((IntPtr)target + 20) = 15;
            *(int*)((IntPtr)target + 16) = 0;
            *(sbyte*)target = 0;
            // The empty state is written first so that assign starts from known fields; it copies
            // from source offset 0 with count uint.MaxValue.
            Module1.assign(target, source, 0u, uint.MaxValue);
        }

        [SpecialName]
        public unsafe static void Release(StringBuffer* target)
        {
            // The first four bytes go to Module1.delete only when offset 20 holds 16 or more, so
            // the reset value 15 skips the call.
            if (16u <= (uint)(*(int*)((IntPtr)target + 20)))
            {
                Module1.delete(*(int*)target);
            }
            *(int*)((IntPtr)target + 20) = 15;
            *(int*)((IntPtr)target + 16) = 0;
            *(sbyte*)target = 0;
        }
    }
}
