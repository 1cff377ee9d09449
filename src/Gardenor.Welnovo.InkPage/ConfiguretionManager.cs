/*
 * Loads and saves the ink page settings as an XML file in the roaming application data folder,
 * with one element name for each setting. LoadData writes a default file first if none exists,
 * loads it into the shared XDocument, and turns each element's text into a ConfiguretionModel
 * through the Common parsers. SaveData deletes the file, rebuilds the default skeleton, overwrites
 * each element's text from the model and saves, so the file's layout always comes from
 * CreateXmlFile. Two static documents are shared: xmlDocument only builds the skeleton, while
 * ReadValue and WriteValue act on xDocument, so xDocument must be loaded before either is called.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using Gardenor.Welnovo.InkPage.Pens;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// All members and state are static, so every caller shares the same loaded document.
    /// </summary>
    public sealed class ConfiguretionManager
    {
        /// <summary>
        /// Holds the file as last loaded; ReadValue and WriteValue work on whatever this holds, so
        /// LoadData or LoadFile must run first.
        /// </summary>
        private static XDocument xDocument = new XDocument();
        /// <summary>
        /// Used only to build the default file, and cleared in LoadFile before each rebuild.
        /// </summary>
        private static XmlDocument xmlDocument = new XmlDocument();

        private const string RootNodeName = "inkPage";

        /// <summary>
        /// Elements are found by name anywhere below the root, not by path: ReadValue takes the
        /// first element with a name and WriteValue sets all of them.
        /// </summary>
        private static readonly string WhiteBoardPenColorNodeName = "whiteBoardPenColor";
        private static readonly string WhiteBoardPenSizeNodeName = "whiteBoardPenSize";
        private static readonly string WhiteBoardPenIsEnabledNodeName = "whiteBoardPenIsEnabled";

        private static readonly string HighlighterColorNodeName = "highlighterColor";
        private static readonly string HighlighterSizeNodeName = "highlighterSize";
        private static readonly string HighlighterIsEnabledNodeName = "highlighterIsEnabeld";

        private static readonly string BackgroundColorNodeName = "backgroundColor";
        private static readonly string GriddingNodeName = "gridding";

        private static readonly string MenuLocationNodeName = "menuLocation";
        private static readonly string InkCanvasLocationNodeName = "inkCanvasLocation";
        private static readonly string ScreenshotHintNodeName = "screenshotHint";

        public static string DefalutConfigurePath
        {
            get
            {
                // Reading this property creates the folder when it is missing, so every read has
                // that side effect; the returned path ends with a backslash.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\WelnovoPen\InkPage\";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }

        private static string ConfigureFilePath
        {
            get
            {
                return System.IO.Path.Combine(DefalutConfigurePath, "WhiteBoardConfiguration.xml");
            }
        }

        /// <summary>
        /// Parsing is strict for some fields and lenient for others: a missing or malformed bool or
        /// color element makes BoolFromSrting or ColorFromString throw, while sizes, gridding, menu
        /// location and points fall back to 0, None, Bottom or (0,0).
        /// </summary>
        public static ConfiguretionModel LoadData()
        {
            // A missing file is replaced by the defaults from CreateXmlFile, so a first run reads,
            // for example, a whiteboard pen size of 4.
            if (!File.Exists(ConfigureFilePath))
            {
                CreateXmlFile();
            }

            // Replaces the shared document and discards any earlier load.
            xDocument = XDocument.Load(ConfigureFilePath);

            return new ConfiguretionModel
            {
                WhiteBoardPen = new WhiteBoardPen
                {
                    Color = Common.ColorFromString(ReadValue(WhiteBoardPenColorNodeName)),
                    Size = Common.CoverterToDouble(ReadValue(WhiteBoardPenSizeNodeName)),
                    IsEnabled = Common.BoolFromSrting(ReadValue(WhiteBoardPenIsEnabledNodeName))
                },

                Highlighter = new Highlighter
                {
                    Color = Common.ColorFromString(ReadValue(HighlighterColorNodeName)),
                    Size = Common.CoverterToDouble(ReadValue(HighlighterSizeNodeName)),
                    IsEnabled = Common.BoolFromSrting(ReadValue(HighlighterIsEnabledNodeName))
                },

                Background = new Background
                {
                    Color = new SolidColorBrush(Common.ColorFromString(ReadValue(BackgroundColorNodeName))),
                    GriddingType = Common.GriddingTypeFromString(ReadValue(GriddingNodeName))
                },

                MenuLocation = Common.MenuLocationFromString(ReadValue(MenuLocationNodeName)),
                InkCanvasLocation = Common.PointFromString(ReadValue(InkCanvasLocationNodeName)),
               ScreenshotHintLocation = Common.PointFromString(ReadValue(ScreenshotHintNodeName))

            };
        }

        /// <summary>
        /// Text the file holds outside the elements written here is lost, because LoadFile rebuilds
        /// the file from defaults before writing; the model and its WriteValue sources must be
        /// non-null.
        /// </summary>
        public static void SaveData(ConfiguretionModel configuretionModel)
        {
            // Must run before the WriteValue calls: it deletes the file and loads a fresh default
            // document into xDocument, so every element exists to be overwritten.
            LoadFile();

            WriteValue(WhiteBoardPenColorNodeName, configuretionModel.WhiteBoardPen.Color.ToString());
            // Sizes are written and read back in the current culture, unlike the points below.
            WriteValue(WhiteBoardPenSizeNodeName, configuretionModel.WhiteBoardPen.Size.ToString());
            // bool.ToString gives "True" or "False", the only two strings BoolFromSrting accepts.
            WriteValue(WhiteBoardPenIsEnabledNodeName, configuretionModel.WhiteBoardPen.IsEnabled.ToString());

            WriteValue(HighlighterColorNodeName, configuretionModel.Highlighter.Color.ToString());
            WriteValue(HighlighterSizeNodeName, configuretionModel.Highlighter.Size.ToString());
            WriteValue(HighlighterIsEnabledNodeName, configuretionModel.Highlighter.IsEnabled.ToString());

            WriteValue(BackgroundColorNodeName, configuretionModel.Background.Color.ToString());
            WriteValue(GriddingNodeName, configuretionModel.Background.GriddingType.ToString());

            // The enum name written here is matched back by MenuLocationFromString, and an unknown
            // name reads as Bottom.
            WriteValue(MenuLocationNodeName, configuretionModel.MenuLocation.ToString());

            // Stored as "x,y" in the invariant culture, which PointFromString reads back, so a
            // comma decimal separator adds no extra commas.
            string inkLocation = string.Format(CultureInfo.InvariantCulture, "{0},{1}", configuretionModel.InkCanvasLocation.X, configuretionModel.InkCanvasLocation.Y);
            WriteValue(InkCanvasLocationNodeName, inkLocation);

            string screenshotLocation = string.Format(CultureInfo.InvariantCulture, "{0},{1}", configuretionModel.ScreenshotHintLocation.X, configuretionModel.ScreenshotHintLocation.Y);
            WriteValue(ScreenshotHintNodeName, screenshotLocation);

            // Overwrites the default file that LoadFile just created with the updated document.
            xDocument.Save(ConfigureFilePath);
        }

        /// <summary>
        /// Returns the text of the first element with this name below the root, or an empty string
        /// if there is none; the loop returns on its first pass.
        /// </summary>
        private static string ReadValue(string nodeName)
        {
            var nodes = xDocument.Root.Descendants(nodeName);

            foreach (XElement x in nodes)
            {
                return x.Value;
            }


            return string.Empty;
        }

        /// <summary>
        /// Sets the text of every element with this name; if no element has the name, nothing is
        /// added and the value is dropped.
        /// </summary>
        private static void WriteValue(string nodeName, string value)
        {
            var nodes = xDocument.Root.Descendants(nodeName);

            foreach (XElement x in nodes)
            {
                x.Value = value;
            }
        }

        /// <summary>
        /// Deletes the file so that CreateXmlFile writes a fresh default one, then loads that file
        /// into xDocument.
        /// </summary>
        private static void LoadFile()
        {
            if (File.Exists(ConfigureFilePath))
            {
                File.Delete(ConfigureFilePath);
            }

            // Needed because CreateXmlFile appends to xmlDocument, and an XmlDocument accepts only
            // one declaration and one root element.
            xmlDocument.RemoveAll();

            CreateXmlFile();

            xDocument = XDocument.Load(ConfigureFilePath);
        }

        /// <summary>
        /// Builds the default settings tree in xmlDocument and saves it, appending to the document
        /// as it stands, so the document must be empty when this is called.
        /// </summary>
        private static void CreateXmlFile()
        {
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", ""));

            var root = xmlDocument.CreateElement(RootNodeName);
            xmlDocument.AppendChild(root);

            // Group elements such as this carry no text and only nest the values; reads find
            // values by element name, so the nesting does not affect them.
            var penNode = CreateXmlNode("Pen", root);

            var whiteboardNode = CreateXmlNode("whiteBoardPen", penNode);
            CreateXmlNode(WhiteBoardPenColorNodeName, "#FFFF0000", whiteboardNode);
            CreateXmlNode(WhiteBoardPenSizeNodeName, "4", whiteboardNode);
            CreateXmlNode(WhiteBoardPenIsEnabledNodeName, "True", whiteboardNode);

            var highlighterNode = CreateXmlNode("highlighterPen", penNode);
            CreateXmlNode(HighlighterColorNodeName, "#88F3E151", highlighterNode);
            CreateXmlNode(HighlighterSizeNodeName, "8", highlighterNode);
            CreateXmlNode(HighlighterIsEnabledNodeName, "False", highlighterNode);

            var backgroundNode = CreateXmlNode("background", root);
            CreateXmlNode(BackgroundColorNodeName, "#FFFFFFFF", backgroundNode);
            CreateXmlNode(GriddingNodeName, "Line", backgroundNode);

            CreateXmlNode(ScreenshotHintNodeName, "False", root);

            CreateXmlNode(MenuLocationNodeName, "Bottom", root);
            CreateXmlNode(InkCanvasLocationNodeName, "0,0", root);
            CreateXmlNode(ScreenshotHintNodeName, "0,0", root);

            xmlDocument.Save(ConfigureFilePath);
        }

        /// <summary>
        /// Creates an element owned by xmlDocument, sets its text unless value is null, and appends
        /// it to parentNode; it returns the element so callers can nest children under it.
        /// </summary>
        private static XmlNode CreateXmlNode(string nodeName, string value, XmlNode parentNode)
        {
            XmlNode node = xmlDocument.CreateElement(nodeName);

            if (value != null)
            {
                node.InnerText = value;
            }

            parentNode.AppendChild(node);

            return node;
        }

        /// <summary>
        /// Overload for group elements that have no text.
        /// </summary>
        private static XmlNode CreateXmlNode(string nodeName, XmlNode parentNode)
        {
            return CreateXmlNode(nodeName, null, parentNode);
        }
    }
}
