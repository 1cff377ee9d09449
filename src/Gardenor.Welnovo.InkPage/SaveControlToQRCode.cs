/*
 * Saves the canvas as a PNG at savePath, then uploads that file's bytes through the
 * WhiteBoardService SOAP client. The path the service returns is announced through the static
 * ImageUploadComplete event. A QRcodeWindow is shown before the work starts and is closed here
 * only when an exception is caught.
 */
using Gardenor.Welnovo.CommonComponent;
using Gardenor.Welnovo.InkPage.ServiceReference1;
using System;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    public class SaveControlToQRCode : SaveUIElement
    {
        public static event EventHandler<UploadImageEventArgs> ImageUploadComplete;

        public async override void Save(FrameworkElement uIElement, string savePath)
        {
            // Without a connection nothing is saved or uploaded.
            if (!Internet.IsConnected())
            {
                MessageBox.Show(App.HomeWindow.FindResource("InternetError").ToString(), App.HomeWindow.FindResource("Notice").ToString());
                return;
            }
            QRcodeWindow qRcodeWindow = new QRcodeWindow();
            try
            {
                qRcodeWindow.Show();
                new SaveControlToPng().Save(uIElement, savePath);

                var path = await UploadImageAsync(savePath);
                // An empty result means the file was missing, the read came up short, or the
                // service returned empty text; no event is raised then.
                if (path != "")
                {
                    await Task.Delay(500);

                    ImageUploadComplete?.Invoke(this, new UploadImageEventArgs(path));
                }
            }
            catch (EndpointNotFoundException)
            {
                qRcodeWindow.Close();
                MessageBox.Show(App.HomeWindow.FindResource("InternetError").ToString(), App.HomeWindow.FindResource("Notice").ToString());
            }
            catch (Exception ex)
            {
                qRcodeWindow.Close();
                MessageBox.Show(ex.ToString(), App.HomeWindow.FindResource("Notice").ToString());
            }
        }

        /// <summary>
        /// Returns "" without contacting the service if the file does not exist or is not fully
        /// read.
        /// </summary>
        private async Task<string> UploadImageAsync(string file)
        {
            string result = "";

            if (!File.Exists(@file))
            {
                return result;
            }

            byte[] datas;
            
            using (FileStream fs = new FileStream(@file, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                long fileLength = fs.Length;
    
                datas = new byte[fileLength];
               
                // Convert.ToInt32 throws OverflowException for files over 2 GB; the general catch
                // in Save reports it.
                if (await fs.ReadAsync(datas, 0, Convert.ToInt32(fileLength)) != fileLength)
                {
                    return result;
                }
            }


            var client = new WhiteBoardServiceSoapClient();

            // This call is synchronous, so the method waits here for the service's reply before
            // returning.
            result = client.UploadImage(datas);

            return result;
        }
    }

    public class UploadImageEventArgs : EventArgs
    {
        public string ImageFilePath { get; }

        public UploadImageEventArgs(string path)
        {
            ImageFilePath = path;
        }
    }
}
