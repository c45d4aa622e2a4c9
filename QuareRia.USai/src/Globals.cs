using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>Opaque module instance handle type, four bytes like the native struct it stands for.</summary>
[NativeCppClass, StructLayout( LayoutKind.Sequential, Size = 4 )]
public struct HINSTANCE__
{
	private int _unused;
}

namespace QuareRia
{
	public static unsafe class Globals
	{
		/// <summary>The instance handle of the add-in module, whose resources hold the PNG icons.</summary>
		public static HINSTANCE__* hInstance	= (HINSTANCE__*)Marshal.GetHINSTANCE( typeof( Globals ).Module ).ToPointer();

		/// <summary>The measured DPI scale; 0 until GetDPIScale measures it.</summary>
		public static double dpiScale	= 0.0;
	}
}
