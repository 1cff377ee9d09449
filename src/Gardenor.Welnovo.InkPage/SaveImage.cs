/*
 * Writes each image child of an InkCanvas to a numbered PNG file and records its position, size
 * and file path through SaveImageConfigure. CreateFile first starts an empty record; then, per
 * image, an image node is appended, its three child nodes are written under that node's index, and
 * finally the bitmap is encoded to the recorded path.
 */
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Gardenor.Welnovo.InkPage
{
    public class SaveImage : ISave
    {
        /// <summary>
        /// 保存Image。
        /// </summary>
        /// <param name="obj"></param>
        public void Save(object obj)
        {
            // Anything other than an InkCanvas is ignored, and the existing record is left
            // untouched.
            if (!(obj is InkCanvas))
                return;

            SaveImageConfigure.CreateFile();

            // Serves both as the index of the image node just appended and as the file name,
            // giving 0.png, 1.png and so on.
            int nodeCount = 0;
            foreach (var eachChilden in (obj as InkCanvas).Children)
            {
                if (eachChilden is System.Windows.Controls.Image)
                {
                    SaveImageConfigure.CreateImageNode();
                    var image = eachChilden as InkPageImage;
                    // en-GB writes a dot as the decimal mark, so the comma between the two numbers
                    // stays unambiguous; Left 12.5 and Top 40 become "12.5,40".
                    SaveImageConfigure.WriteImageNode(SaveImageConfigure.PositionNode, image.Left.ToString(CultureInfo.CreateSpecificCulture("en-GB")) + "," + image.Top.ToString(CultureInfo.CreateSpecificCulture("en-GB")), nodeCount);
                    SaveImageConfigure.WriteImageNode(SaveImageConfigure.SizeNode, image.Width.ToString(CultureInfo.CreateSpecificCulture("en-GB")) + "," + image.Height.ToString(CultureInfo.CreateSpecificCulture("en-GB")), nodeCount);
                    // ImageFilePath ends with a backslash, so the file lands directly in the
                    // InkPage folder.
                    var path = Path.Combine(SaveImageConfigure.ImageFilePath, nodeCount + ".png");
                    SaveImageConfigure.WriteImageNode(SaveImageConfigure.PathNode, path, nodeCount);
                    nodeCount += 1;
                    this.BitmapSourceToPng((BitmapSource)image.Source, path);
                }
            }
        }

        /// <summary>
        /// 转化图片格式到png，并保存图片。
        /// </summary>
        /// <param name="image"></param>
        /// <param name="filePath"></param>
        private void BitmapSourceToPng(BitmapSource image, string filePath)
        {
            // A null source writes no file, though its path is already in the record.
            if (image == null)
            {
                return;
            }
            BitmapEncoder bitmapEncoder = new PngBitmapEncoder();
            bitmapEncoder.Frames.Add(BitmapFrame.Create(image));
            // FileMode.Create replaces a file with the same number from an earlier save.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                bitmapEncoder.Save(fileStream);
            }
        }
    }
}
