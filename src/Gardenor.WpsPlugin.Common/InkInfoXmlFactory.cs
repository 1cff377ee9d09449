using System;
using System.IO;
using System.Xml;

namespace Gardenor.WpsPlugin.Common
{
    /// <summary>
    /// The ink file the overlay writes at the end of a show and the add-in reads to put the ink
    /// pictures on the slides: a Slides root with one Slide node per slide, in slide order, each
    /// holding Index, Position ("x,y"), Size ("width,height") and Path (the picture's file name).
    /// </summary>
    public static class InkInfoXmlFactory
    {
        /// <summary>
        /// Folder of the ink file and the pictures, shared by both processes; ends with a
        /// separator, so a file name is appended directly.
        /// </summary>
        public static readonly string FileRootPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WelnovoPen", "WpsPlugin") + Path.DirectorySeparatorChar;

        public const string IndexNode = "Index";
        public const string PositionNode = "Position";
        public const string SizeNode = "Size";
        public const string pathNode = "Path";

        private const string RootNode = "Slides";
        private const string SlideNode = "Slide";
        private static readonly string FilePath = FileRootPath + "InkInfo.xml";

        private static XmlDocument document;

        static InkInfoXmlFactory()
        {
            Directory.CreateDirectory(FileRootPath);
        }

        /// <summary>
        /// Starts a new, empty ink file in place of the last one.
        /// </summary>
        public static void CreateFile()
        {
            document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            document.AppendChild(document.CreateElement(RootNode));
            document.Save(FilePath);
        }

        public static void AppendSlideNode()
        {
            document.DocumentElement.AppendChild(document.CreateElement(SlideNode));
            document.Save(FilePath);
        }

        /// <summary>
        /// Sets the child node of the slide node at the given position (from 0).
        /// </summary>
        public static void WriteSlideChildrenNode(string node, string value, int slide)
        {
            var slideNode = document.DocumentElement.ChildNodes[slide];
            var childNode = slideNode[node] ?? slideNode.AppendChild(document.CreateElement(node));
            childNode.InnerText = value;
            document.Save(FilePath);
        }

        public static void LoadFile()
        {
            document = new XmlDocument();
            document.Load(FilePath);
        }

        public static int GetSlideCount()
        {
            return document.DocumentElement.ChildNodes.Count;
        }

        /// <summary>
        /// Reads the slide node at the given position (from 0); Path is the picture's file name
        /// in FileRootPath.
        /// </summary>
        public static InkInfomation ReadSlideChildrenNode(int slide)
        {
            var slideNode = document.DocumentElement.ChildNodes[slide];
            var position = slideNode[PositionNode].InnerText.Split(',');
            var size = slideNode[SizeNode].InnerText.Split(',');

            return new InkInfomation
            {
                InkXPosition = float.Parse(position[0]),
                InkYPosition = float.Parse(position[1]),
                InkPngWidth = float.Parse(size[0]),
                InkPngHeight = float.Parse(size[1]),
                InkPngPath = slideNode[pathNode].InnerText
            };
        }
    }
}
