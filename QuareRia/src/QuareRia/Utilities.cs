/*
 * Loads bitmap resources from a module instance, at a size chosen from the requested pixel size
 * and the screen DPI. GetDPIScale measures the desktop DPI ratio once and caches it in
 * Module1.gDPIScale. GetOptimizedIconSize scales a size by that ratio and rounds it up to a
 * standard icon size, and the DPI-sized loaders pass that size on. The other overloads use
 * Module1.hInstance as the default module. Disposing releases nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows;

namespace QuareRia {
    public partial class Utilities : IDisposable {
        #region IDisposable Members

        private void ReleaseManaged() {
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool safe) {
            if (safe == true)
                ReleaseManaged();
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public static unsafe BitmapSource GetPNG(String id, int cx, int cy) {
            // Only cx chooses the variant: 16 or less loads the small bitmap and anything larger
            // loads the large one. The cy argument is never read.
            if(cx <= 16)
                return GetSmallBitmap(id, Module1.hInstance);
            else
                return GetLargeBitmap(id, Module1.hInstance);
        }

        public static unsafe BitmapSource GetSmallBitmap(String id) {
            return GetSmallBitmap(id, Module1.hInstance);
        }

        public static unsafe BitmapSource GetLargeBitmap(String id) {
            return GetLargeBitmap(id, Module1.hInstance);
        }

        public static unsafe BitmapSource GetExtraLargeBitmap(String id) {
            return GetExtraLargeBitmap(id, Module1.hInstance);
        }
        public static unsafe double GetDPIScale()
		{
			const double iNominalDPI = 96;

			// Zero marks the cache as not yet computed. Setting it to 1 first makes 1 the result
			// when no desktop window or device context is available.
			if(Module1.gDPIScale == 0)
			{
				Module1.gDPIScale = 1;
				if(Module1.GetDesktopWindow() != null)
				{
					var hdc = Module1.GetWindowDC(Module1.GetDesktopWindow());
					if(hdc != null)
					{
						int currentLOGPIXELSX = Module1.GetDeviceCaps(hdc, 0x58);
						// Divides by the nominal 96, so a reading of 144 gives 1.5. A reading of 0
						// leaves the cache at 0, so the next call measures again.
						Module1.gDPIScale = currentLOGPIXELSX / iNominalDPI;
						Module1.ReleaseDC(Module1.GetDesktopWindow(), hdc);
					}
				}
			}
			return Module1.gDPIScale;
		}

		public static int GetOptimizedIconSize(int si)
		{
			// The cast truncates the scaled size, which is then raised to the next of 16, 32, 48,
			// 64, 96, 128 or 256. For 32 at scale 1.5 the result is 48, and for 20 at 1.25 the
			// value 25 becomes 32. Any value above 128, including one above 256, becomes 256.
			int sio = (int) (si * Utilities.GetDPIScale());
			if(sio > 256) sio = 256;
			else if(sio > 128) sio = 256;
			else if(sio > 96) sio = 128;
			else if(sio > 64) sio = 96;
			else if(sio > 48) sio = 64;
			else if(sio > 32) sio = 48;
			else if(sio > 16) sio = 32;
			else sio = 16;

			return sio;
		}

		public static unsafe BitmapSource GetDPISizedBitmap(String id, int size, HINSTANCE__* hInst)
		{
			return Utilities.GetSizedBitmap(id, Utilities.GetOptimizedIconSize(size), hInst);
		}

		public static unsafe BitmapSource GetDPISizedBitmap(String id, int size)
		{
			return Utilities.GetSizedBitmap(id, Utilities.GetOptimizedIconSize(size), Module1.hInstance);
		}

		public static unsafe BitmapSource GetSizedBitmap(String id, int size, nint hInstance)
		{
			// The nint is reinterpreted as a module instance pointer without any check.
			return Utilities.GetSizedBitmap(id, size, (HINSTANCE__*)hInstance);
		}

		public static unsafe BitmapSource GetSizedBitmap(String id, int size)
		{
			return Utilities.GetSizedBitmap(id, size, Module1.hInstance);
		}
    }
}
