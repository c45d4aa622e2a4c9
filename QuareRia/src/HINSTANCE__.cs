using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>Opaque module instance handle type, four bytes like the native struct it stands for.</summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
public struct HINSTANCE__
{
    private int _unused;
}
