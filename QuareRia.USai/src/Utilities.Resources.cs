/*
 * Loads PNG icons stored as native resources of a module and hands them out at 16, 32 or 48
 * pixels, caching each size once it is decoded. The kernel32 calls find, load and lock the
 * resource bytes, and a stream over those bytes feeds the WPF decoder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace QuareRia
{
	public partial class Utilities
	{
		[DllImport( "kernel32.dll", CharSet = CharSet.Unicode )]
		private static extern unsafe IntPtr FindResourceW( HINSTANCE__* hModule, string lpName, string lpType );

		[DllImport( "kernel32.dll" )]
		private static extern unsafe IntPtr LoadResource( HINSTANCE__* hModule, IntPtr hResInfo );

		[DllImport( "kernel32.dll" )]
		private static extern unsafe uint SizeofResource( HINSTANCE__* hModule, IntPtr hResInfo );

		[DllImport( "kernel32.dll" )]
		private static extern IntPtr LockResource( IntPtr hResData );

		public static unsafe BitmapSource GetSmallBitmap( string id, HINSTANCE__* hInst )
		{
			return Utilities.GetSizedBitmap( id, 16, hInst );
		}

		public static unsafe BitmapSource GetLargeBitmap( string id, HINSTANCE__* hInst )
		{
			return Utilities.GetSizedBitmap( id, 32, hInst );
		}

		public static unsafe BitmapSource GetExtraLargeBitmap( string id, HINSTANCE__* hInst )
		{
			return Utilities.GetSizedBitmap( id, 48, hInst );
		}

		/// <summary>The PNG resource id of module hInst scaled to size x size, cached in ImagesArray under the id and size; null when the module has no such resource.</summary>
		public static unsafe BitmapSource GetSizedBitmap( string id, int size, HINSTANCE__* hInst )
		{
			// The cache key is the id and the size only. For example, id "Open" at 32 gives
			// "Open_32".
			string	name	= id + "_" + size;
			BitmapSource	image	= ImagesArray.GetImage( name );
			if ( image != null )
				return image;

			IntPtr	hResInfo	= FindResourceW( hInst, id, "PNG" );
			if ( hResInfo == IntPtr.Zero )
				return null;
			// LockResource points into the module's mapped image, which stays valid while the
			// module is loaded, so nothing here is freed.
			IntPtr	pData	= LockResource( LoadResource( hInst, hResInfo ) );
			if ( pData == IntPtr.Zero )
				return null;

			UnmanagedMemoryStream	stream	= new UnmanagedMemoryStream( (byte*)pData.ToPointer(), SizeofResource( hInst, hResInfo ) );
			// OnLoad decodes the image at once, so the bitmap no longer needs the stream
			// afterwards.
			BitmapFrame	frame	= BitmapFrame.Create( stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad );
			// Each axis is scaled on its own. A 64 x 64 PNG asked for at 16 gets a factor of 0.25
			// on both axes; a PNG that is not square is stretched to a square.
			image	= new TransformedBitmap( frame, new ScaleTransform( (double)size / frame.PixelWidth, (double)size / frame.PixelHeight ) );
			// Frozen, so the cached image cannot change and can be used from any thread.
			image.Freeze();
			ImagesArray.AddImage( name, image );
			return image;
		}
	}
}
