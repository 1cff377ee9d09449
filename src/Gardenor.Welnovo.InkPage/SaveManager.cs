/*
 * Saves the ink canvas as PNG, SVG or a QR-code image, chosen by SaveType, and reads or writes raw
 * strokes through one SaveStrokesToStream. File exports ask the user for a path; the QR-code path
 * always goes to ImagePath.
 */
using System.IO;
using System.Windows.Controls;
using System.Windows.Ink;
using WinForms = System.Windows.Forms;
using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    public sealed class SaveManager
    {
        public static readonly string ImagePath = Path.Combine(ConfiguretionManager.DefalutConfigurePath, "Recode.png");
        

        SaveStrokesToStream saveStrokesToStream = new SaveStrokesToStream();
        public SaveType SaveType { get; set; }

        public void Save(InkCanvas inkCanvas)
        {
            // An empty path means nothing is saved. A cancelled dialog, or a SaveType outside the
            // three cases, leaves it empty, and the method returns before writing.
            string path = "";
            SaveUIElement saveUIElement = new SaveControlToPng();
            switch (this.SaveType)
            {
                case SaveType.PNG:
                    path = ShowSaveFileDialog("png");
                    saveUIElement = new SaveControlToPng();
                    break;
                case SaveType.SVG:
                    path = ShowSaveFileDialog("svg");
                    saveUIElement = new SaveControlToSvg();
                    break;
                case SaveType.QRCode:
                    // QR codes get no dialog; the image is written to the fixed ImagePath in the
                    // configuration folder.
                    path = ImagePath;
                    saveUIElement = new SaveControlToQRCode();
                    break;
            }
            if (path == "")
            {
                return;
            }
            saveUIElement.Save(inkCanvas, path);
        }

        public void Save(StrokeCollection strokes)
        {
            saveStrokesToStream.Save(strokes);
        }
        public StrokeCollection StrokesFromStream()
        {
            return saveStrokesToStream.StrokesFromStream();
        }

        private string ShowSaveFileDialog(string format)
        {
            // For "png", the filter becomes "PNG file| *.png" and the suggested file name is the
            // current time in yyyyMMddHHmmss form. Any result other than Cancel returns the chosen
            // name.
            var dialog = new WinForms.SaveFileDialog
            {
                InitialDirectory = "D:\\",
                Filter = format.ToUpper() + " file| *." + format,
                FileName = System.DateTime.Now.ToString("yyyyMMddHHmmss")
            };

            if (dialog.ShowDialog() != WinForms.DialogResult.Cancel)
                return dialog.FileName;
            return "";
        }

    }
}
