/*
 * Declares the module handle, the DPI scale field and the Win32 functions the QuareRia code calls:
 * user32 and gdi32 to read device capabilities from the desktop window's device context, and
 * kernel32 to reach a module's PNG resources.
 */
using System;
using System.Runtime.InteropServices;

namespace QuareRia {
    static unsafe partial class Module1 {

		/// <summary>The instance handle of this module, whose resources hold the PNG icons.</summary>
		public static HINSTANCE__* hInstance = (HINSTANCE__*)Marshal.GetHINSTANCE(typeof(Module1).Module).ToPointer();

		/// <summary>The measured DPI scale; 0 until GetDPIScale measures it.</summary>
		public static double gDPIScale = 0;

		[DllImport("user32.dll")]
		public static extern HWND__* GetDesktopWindow();

		[DllImport("user32.dll")]
		public static extern void* GetWindowDC(HWND__* hWnd);

		/// <summary>
		/// A device context from GetWindowDC must be given back through ReleaseDC with the same
		/// window handle.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int ReleaseDC(HWND__* hWnd, void* hDC);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(void* hdc, int index);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr FindResourceW(HINSTANCE__* hModule, String lpName, String lpType);

		[DllImport("kernel32.dll")]
		public static extern IntPtr LoadResource(HINSTANCE__* hModule, IntPtr hResInfo);

		[DllImport("kernel32.dll")]
		public static extern uint SizeofResource(HINSTANCE__* hModule, IntPtr hResInfo);

		[DllImport("kernel32.dll")]
		public static extern void* LockResource(IntPtr hResData);
	}
}
