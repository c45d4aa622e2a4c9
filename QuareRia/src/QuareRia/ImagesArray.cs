/*
 * Keeps one static name-to-bitmap table that all callers share, with entry points that take either
 * a string or a null-terminated char pointer. The first AddImage call creates the table, so
 * GetImage returns null before that call. It also returns null for a null, empty or unknown name.
 * The pointer overloads reject a null or empty string and then pass the converted name to the
 * string versions. Disposing releases nothing, because the managed release step is empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows;
using Microsoft.Win32;
using QuareRia;



namespace QuareRia
{
    public class ImagesArray : IDisposable
    {

        public static Dictionary<String, System.Windows.Media.Imaging.BitmapSource> images = null;

        private void ReleaseManaged()
        {
        }

        public static System.Windows.Media.Imaging.BitmapSource GetImage(String fileName)
        {
            if (images == null)
                return null;
            if (fileName == null)
                return null;
            if (fileName.Length <= 0)
                return null;
            // The dictionary's default string comparer makes lookups case-sensitive, so "Icon" and
            // "icon" are separate entries.
            if(images.ContainsKey(fileName) == false)
                return null;

            return images[fileName];

        }
        

        public static unsafe System.Windows.Media.Imaging.BitmapSource GetImage(char* fileName)
		{
			// A null pointer, or one whose first character is zero, counts as no name.
			if(fileName == null || *fileName == 0)
				return null;
			else
				return ImagesArray.GetImage(Module1.mSTR(fileName));
		}
        /// <summary>
        /// The result is marshalled as a one-byte value.
        /// </summary>
        [return: MarshalAs( UnmanagedType.U1)]
        public static bool AddImage(String name, System.Windows.Media.Imaging.BitmapSource image)
        {
            // The table is created before the arguments are checked, so even a call that is
            // rejected leaves it non-null.
            if(images == null)
                images = new Dictionary<String, System.Windows.Media.Imaging.BitmapSource>();
            if(name == null)
                return false;
            if(name.Length <= 0)
                return false;
            if(image == null)
                return false;

            // An existing name is overwritten: adding "logo" twice keeps only the second image.
            if(images.ContainsKey(name) == true)
                images[name] = image;
            else
                images.Add(name, image);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool AddImage(char* name, System.Windows.Media.Imaging.BitmapSource image)
		{
			if(name == null || *name == 0)
				return false;
			else
				return ImagesArray.AddImage(Module1.mSTR(name), image);
		}


        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool safe)
        {
            if(safe == true)
                ReleaseManaged();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
