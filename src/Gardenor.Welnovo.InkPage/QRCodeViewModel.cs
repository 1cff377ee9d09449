/*
 * Renders text as a QR code image for WPF and holds the QR view's visibility; hiding the view
 * removes the saved page image file. CreateQRCode passes through three forms: a ZXing-written
 * System.Drawing bitmap, then a GDI bitmap handle, then a WPF BitmapSource. Each intermediate is
 * freed once the next one exists.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Gardenor.Welnovo.InkPage.Annotations;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Gardenor.Welnovo.InkPage
{
    public class QRCodeViewModel : NotifyPropertyChanged
    {
        private Visibility visibility = Visibility.Hidden;

        /// <summary>
        /// Releases the GDI bitmap handle made by GetHbitmap, because the WPF conversion does not
        /// free it.
        /// </summary>
        [DllImport("gdi32")]
        private static extern int DeleteObject(System.IntPtr o);

        public Visibility Visibility
        {
            get => visibility;
            set
            {
                if (value == visibility)
                {
                    return;
                }
                visibility = value;
                OnPropertyChanged("Visibility");
                // Hiding the QR code deletes the saved page image at SaveManager.ImagePath. The
                // constructor sets Hidden, but the equality guard skips it because the field
                // starts at Hidden, so construction does not delete the file.
                if (Visibility.Hidden == visibility)
                {
                    System.IO.File.Delete(SaveManager.ImagePath);
                }
            }
        }

        public QRCodeViewModel()
        {
            Visibility = Visibility.Hidden;
        }

        public ImageSource CreateQRCode(string content, int width, int height)
        {
            // Margin 0 leaves no quiet zone around the code, and UTF-8 with ECI disabled encodes
            // the text's bytes without an ECI marker.
            EncodingOptions encodingOptions = new QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 0
            };

            BarcodeWriter barcodeWriter = new BarcodeWriter()
            {
                Format = BarcodeFormat.QR_CODE,
                Options = encodingOptions
            };

            System.IntPtr hBitmap;
            // The handle is a separate GDI copy, so the managed bitmap can be disposed as soon as
            // the handle is taken.
            using (System.Drawing.Bitmap bitmap = barcodeWriter.Write(content))
            {
                hBitmap = bitmap.GetHbitmap();
            }
            BitmapSource bitmapSource =
                Imaging.CreateBitmapSourceFromHBitmap(hBitmap, System.IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // The BitmapSource holds its own pixels, so deleting the handle here avoids leaking
            // one GDI object per call.
            DeleteObject(hBitmap);
            return bitmapSource;
        }
    }
}
