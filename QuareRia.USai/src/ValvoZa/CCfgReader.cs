using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>Native configuration reader: the text of a configuration, "key=value" lines.</summary>
[NativeCppClass, StructLayout( LayoutKind.Sequential )]
public unsafe struct CCfgReader
{
	public char* text;
}
