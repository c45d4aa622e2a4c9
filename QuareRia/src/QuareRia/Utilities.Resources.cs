/*
 * Hands out icons from a module's PNG resources at 16, 32 or 48 pixels through the kernel32
 * declarations in Module1. Each decoded size is kept in ImagesArray, so later calls skip the
 * resource lookup.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace QuareRia {
    public partial class Utilities {

        public static unsafe BitmapSource GetSmallBitmap(String id, HINSTANCE__* hInst) {
            return GetSizedBitmap(id, 16, hInst);
        }

        public static unsafe BitmapSource GetLargeBitmap(String id, HINSTANCE__* hInst) {
            return GetSizedBitmap(id, 32, hInst);
        }

        public static unsafe BitmapSource GetExtraLargeBitmap(String id, HINSTANCE__* hInst) {
            return GetSizedBitmap(id, 48, hInst);
        }

        /// <summary>The PNG resource id of module hInst scaled to size x size, cached in ImagesArray under the id and size; null when the module has no such resource.</summary>
        public static unsafe BitmapSource GetSizedBitmap(String id, int size, HINSTANCE__* hInst) {
            // The key is the id and the size, for example "Save_16". The module handle plays no
            // part in it.
            String name = id + "_" + size;
            BitmapSource image = ImagesArray.GetImage(name);
            if(image != null)
                return image;

            IntPtr hResInfo = Module1.FindResourceW(hInst, id, "PNG");
            if(hResInfo == IntPtr.Zero)
                return null;
            // A missing resource, or a null pointer here, gives null rather than an exception.
            void* pData = Module1.LockResource(Module1.LoadResource(hInst, hResInfo));
            if(pData == null)
                return null;

            var stream = new UnmanagedMemoryStream((byte*)pData, Module1.SizeofResource(hInst, hResInfo));
            BitmapFrame frame = BitmapFrame.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            // Each axis is scaled on its own, so a 96 x 96 PNG asked for at 48 gets a factor of
            // 0.5. OnLoad above has already decoded it fully.
            image = new TransformedBitmap(frame, new ScaleTransform((double)size / frame.PixelWidth, (double)size / frame.PixelHeight));
            image.Freeze();
            ImagesArray.AddImage(name, image);
            return image;
        }
    }
}
