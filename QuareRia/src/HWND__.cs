/*
 * Opaque 4-byte sequential value type marked as a native C++ class.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
public struct HWND__
{
    private int _unused;
}
