/*
 * Keeps an XML record of saved images in one shared XmlDocument: an "images" root holding one
 * "image" element per picture, each with position, size and path children. CreateFile deletes the
 * old file and starts an empty document; CreateImageNode and WriteImageNode append elements and
 * save the whole document after every append; LoadFile reloads it for ReadImageNode and
 * GetNodeCount. ClearAll deletes the numbered PNG files and the XML file. Everything lives in an
 * InkPage folder under the user's application-data folder, created the first time the path is
 * read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;

namespace Gardenor.Welnovo.InkPage
{
    public static class SaveImageConfigure
    {
        private const string XmlRootNode = "images";
        private const string ImageNode = "image";

        public const string PositionNode = "position";
        public const string SizeNode = "size";
        public const string PathNode = "path";

        /// <summary>
        /// Shared by every method, so CreateFile or LoadFile must run before nodes are written or
        /// read.
        /// </summary>
        private static XmlDocument xmlDocument = new XmlDocument();

        public static void CreateFile()
        {
            if (File.Exists(XmlFilePath))
            {
                File.Delete(XmlFilePath);
            }

            // Clears the in-memory document too, so image nodes from an earlier save are not
            // carried into the new file.
            xmlDocument.RemoveAll();
            var xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDocument.AppendChild(xmlDeclaration);

            var rootElement = xmlDocument.CreateElement(XmlRootNode);
            rootElement.InnerText = string.Empty;
            xmlDocument.AppendChild(rootElement);

            // The empty document is saved at once, so the file exists even when no image is
            // written afterwards.
            xmlDocument.Save(XmlFilePath);
        }

        public static void LoadFile()
        {
            if (File.Exists(XmlFilePath))
            {
                xmlDocument.Load(XmlFilePath);
            }
        }

        public static ImageInformation ReadImageNode(int index)
        {
            // Image elements are counted in document order, so index 0 is the first image
            // SaveImage wrote.
            var element = xmlDocument.GetElementsByTagName(ImageNode)[index] as XmlElement;
            // The null-conditional leaves position null when the image has no position child; then
            // no fields below are set.
            string[] position = element.GetElementsByTagName(PositionNode)[0]?.InnerText.Split(',');
            string[] size = element.GetElementsByTagName(SizeNode)[0]?.InnerText.Split(',');

            ImageInformation imageInformation = new ImageInformation();


            if (position != null && size != null)
            {
                double xTemp;
                // Read with the same en-GB culture used for writing; "12.5,40" gives X 12.5, and
                // text that does not parse gives 0.
                if (!double.TryParse(position[0], NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-GB"),
                    out xTemp))
                {
                    xTemp = 0;
                }

                double yTemp;
                if (!double.TryParse(position[1], NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-GB"),
                    out yTemp))
                {
                    yTemp = 0;
                }

                imageInformation.Position = new Point(xTemp, yTemp);

                if (!double.TryParse(size[0], NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-GB"),
                    out xTemp))
                {
                    xTemp = 0;
                }

                if (!double.TryParse(size[1], NumberStyles.Float, CultureInfo.CreateSpecificCulture("en-GB"),
                    out yTemp))
                {
                    yTemp = 0;
                }

                imageInformation.Size = new Size(xTemp, yTemp);

                imageInformation.Path = element.GetElementsByTagName(PathNode)[0].InnerText;
            }

            // With a missing position or size child, the result keeps default values: point (0,
            // 0), size 0 by 0 and a null path.
            return imageInformation;
        }

        public static void WriteImageNode(string nodeName,string content,int index)
        {
            // Appends under the index-th image element; index 2 targets the third image node.
            CreateNewNode(nodeName, content, ImageNode, index);
        }

        public static int GetNodeCount()
        {
            return xmlDocument.GetElementsByTagName(ImageNode).Count;
        }

        public static void CreateImageNode()
        {
            // Always appended under the first root element, which CreateFile makes.
            CreateNewNode(ImageNode, null, XmlRootNode, 0);
        }

        /// <summary>
        /// 清除程序保存的所有图片以及XML设置文件。
        /// </summary>
        public static void ClearAll()
        {
            LoadFile();
            // The count is read again on every pass, and the file names are built the same way
            // SaveImage builds them, giving ImageFilePath + "0.png" and so on.
            for (int i = 0;i < GetNodeCount(); i++)
            {
                var filePath = ImageFilePath + i + ".png";
                if(File.Exists(filePath))
                    File.Delete(filePath);
            }

            if(File.Exists(XmlFilePath))
                File.Delete(XmlFilePath);
        }


        public static string ImageFilePath
        {
            get
            {
                // The trailing backslash lets callers append a file name directly.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\WelnovoPen\InkPage\";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }

        private static string XmlFilePath => ImageFilePath + "InkPageImageConfigure.xml";
        
        private static void CreateNewNode(string nodeName,string content,string parentNode,int index)
        {
            var element = xmlDocument.CreateElement(nodeName);
            element.InnerText = content;
            // When no matching parent exists, the new element is never attached, yet the document
            // is still saved.
            var parent = xmlDocument.GetElementsByTagName(parentNode)[index];
            parent?.AppendChild(element);
            // Saving after every append keeps the file matching the in-memory document.
            xmlDocument.Save(XmlFilePath);
        }

        private static void DeleteTemporaryFile()
        {
            // Deletes every file and subfolder in the temporary image folder, with subfolders
            // removed recursively, and keeps the folder itself.
            DirectoryInfo dir = new DirectoryInfo(Common.TemporaryImagePath);

            foreach (FileSystemInfo fileOrDir in dir.GetFileSystemInfos())
            {
                if (fileOrDir is DirectoryInfo)
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(fileOrDir.FullName);
                    directoryInfo.Delete(true);
                }
                else
                {
                    File.Delete(fileOrDir.FullName);
                }
            }
        }
    }


    /// <summary>
    /// Holds one image node read back from the record.
    /// </summary>
    public class ImageInformation
    {
        public Point Position { get; set; }
        public Size Size { get; set; }
        public string Path { get; set; }
    }
}
