/*
 * Supplies bitmaps sized for the screen's DPI, with the DPI scale read once and kept in
 * Globals.dpiScale, where 0.0 means it has not been computed yet. GetPNG picks the small or large
 * bitmap by the requested width. GetDPISizedBitmap multiplies a logical size by that scale, snaps
 * the result to a standard icon size, and hands it to GetSizedBitmap. Overloads that take no
 * module handle use Globals.hInstance.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace QuareRia
{
	public partial class Utilities : IDisposable
	{
		/// <summary>
		/// GetDeviceCaps index for horizontal logical pixels per inch.
		/// </summary>
		private const int LOGPIXELSX = 88;

		[DllImport( "user32.dll" )]
		private static extern IntPtr GetDesktopWindow();

		[DllImport( "user32.dll" )]
		private static extern IntPtr GetDC( IntPtr hWnd );

		[DllImport( "user32.dll" )]
		private static extern int ReleaseDC( IntPtr hWnd, IntPtr hDC );

		[DllImport( "gdi32.dll" )]
		private static extern int GetDeviceCaps( IntPtr hdc, int index );

		public static BitmapSource GetPNG( string id, int cx, int cy)
		{
			// A width of 16 or less selects the small bitmap; anything wider, even 17, selects the
			// large one.
			if ( cx <= 16 )
				return Utilities.GetSmallBitmap( id );
			else
				return Utilities.GetLargeBitmap( id );
		}

		public static unsafe BitmapSource GetSmallBitmap( string id )
		{
			return Utilities.GetSmallBitmap( id, Globals.hInstance );
		}

		public static unsafe BitmapSource GetLargeBitmap( string id )
		{
			return Utilities.GetLargeBitmap( id, Globals.hInstance );
		}

		public static unsafe BitmapSource GetExtraLargeBitmap( string id )
		{
			return Utilities.GetExtraLargeBitmap( id, Globals.hInstance );
		}

		public static double GetDPIScale()
		{
			// 96 DPI is the Windows 100% baseline, so a 144 DPI screen gives a scale of 1.5.
			double	DPI_BASE	= 96.0;
			// a) first simple and fast
			if ( Globals.dpiScale == 0.0 )
			{
				// we must do this just only once per session,
				// even if the device is changed.
				Globals.dpiScale = 1.0;

				// dpiScale is set to 1.0 before the lookup, so if either handle is zero the scale
				// stays 1.0 and is not looked up again.
				IntPtr desktopWindow = GetDesktopWindow();
				if ( desktopWindow != IntPtr.Zero )
				{
					IntPtr desktopDc = GetDC( desktopWindow );
					if ( desktopDc != IntPtr.Zero )
					{
						double	dpi	= GetDeviceCaps( desktopDc, LOGPIXELSX );
						Globals.dpiScale	= dpi / DPI_BASE;
						// Each DC taken by GetDC is released once its value has been read.
						ReleaseDC( desktopWindow, desktopDc );
					}
				}
			}
			return Globals.dpiScale;
		}

		/// <summary>Returns integer number, as icon size defined for DPI</summary>
		public static int GetOptimizedIconSize( int si )
		{
			// The cast truncates: 40 at scale 1.25 gives 50, which snaps up to 64, while 32 at 1.5
			// gives exactly 48 and stays 48.
			int size	= (int)( si * Utilities.GetDPIScale() );

			// now, the size variable is resized for optimization technology

			if ( size > 256 )
				size	= 256;
			else
				if ( size > 128 )
					size	= 256;
				else
					if ( size > 96 )
						size = 128;
					else
						if ( size > 64 )
							size = 96;
						else
							if ( size > 48 )
								size = 64;
							else
								if ( size > 32 )
									size = 48;
								else
									if ( size > 16 )
										size = 32;
									else
										size = 16;

			// The result is always one of 16, 32, 48, 64, 96, 128 or 256.
			return size;
		}

		public static unsafe BitmapSource GetDPISizedBitmap( string id, int size, HINSTANCE__* hInst )
		{
			// The requested size is scaled and snapped before it reaches GetSizedBitmap.
			return Utilities.GetSizedBitmap( id, Utilities.GetOptimizedIconSize( size ), hInst );
		}

		public static unsafe BitmapSource GetDPISizedBitmap( string id, int size )
		{
			return Utilities.GetSizedBitmap( id, Utilities.GetOptimizedIconSize( size ), Globals.hInstance );
		}

		public static unsafe BitmapSource GetSizedBitmap( string id, int size, IntPtr hInstance )
		{
			return Utilities.GetSizedBitmap( id, size, (HINSTANCE__*)hInstance.ToPointer() );
		}

		public static unsafe BitmapSource GetSizedBitmap( string id, int size )
		{
			return Utilities.GetSizedBitmap( id, size, Globals.hInstance );
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
