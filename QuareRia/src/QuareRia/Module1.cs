/*
 * Converts null-terminated UTF-16 pointers to managed strings; null stays null.
 */
using System;
using System.Runtime.InteropServices;

namespace QuareRia {
    static partial class Module1 {

		public static unsafe string mSTR(char* source)
		{
			return source == null ? null : Marshal.PtrToStringUni(new IntPtr(source));
		}


	}
}
