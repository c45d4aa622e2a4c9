/*
 * Opaque 16-byte sequential value type marked as a native C++ class.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size=0x10), NativeCppClass, UnsafeValueType]
internal struct CRect
{
    private int _padding;
}
