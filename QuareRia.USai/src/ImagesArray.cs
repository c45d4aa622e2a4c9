using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace QuareRia
{
	public class ImagesArray : IDisposable
	{
		/// <summary>
		/// Shared by every caller and created on the first AddImage; until then every lookup
		/// returns null.
		/// </summary>
		public static Dictionary<string, BitmapSource> images = null;

		/// <summary>searches for smth, named fileName, and returns it, or null</summary>
		public static BitmapSource GetImage(string fileName)
		{
			BitmapSource result	= null;
			if ( images == null )
				return result;

			if ( fileName == null || fileName.Length <= 0 )
				return result;

			// A name that was never added gives null rather than throwing.
			if ( images.ContainsKey( fileName ) == false )
				return result;

			result	= images[fileName];
			return result;
		}

		/// <summary>searches for smth, named fileName, and returns it, or null</summary>
		public static unsafe BitmapSource GetImage(char* fileName)
		{
			// A null pointer or an empty string is turned away before any copy is made.
			if ( fileName == null || *fileName == '\0' ) return null;

			return ImagesArray.GetImage( new string( fileName ) );
		}

		/// <summary>Adds new image into the dictonary</summary>
		public static bool AddImage(string name, BitmapSource image)
		{
			// Created even when the arguments are then rejected, so a failed add still leaves an
			// empty dictionary.
			if ( images == null )
				images	= new Dictionary< string, BitmapSource >();

			if ( name == null || name.Length <= 0 ) return false;
			if ( image == null ) return false;
			// A second add under the same name replaces the earlier image and still reports
			// success.
			if ( images.ContainsKey( name ) == true )
			{
				images[name]	= image;
				return true;
			}

			images.Add( name, image );
			return true;
		}

		/// <summary>Adds new image into the dictonary</summary>
		public static unsafe bool AddImage(char* name, BitmapSource image)
		{
			if ( name == null || *name == '\0' ) return false;

			return ImagesArray.AddImage( new string( name ), image );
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
