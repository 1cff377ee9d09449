/*
 * Builds an SVG XmlDocument from an ink canvas and writes it to a file. CreateSvgFile adds the
 * declaration and svg root, then a single scaled g group. Into that group go a background rect,
 * one filled path per stroke outline, and one translated, embedded PNG per InkPageImage child.
 * Save only serializes what CreateSvgFile built, so it must be called afterwards. All nodes live
 * in the instance's fields, so an instance serves a single CreateSvgFile call.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Xml;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using MatrixTransform = System.Windows.Media.MatrixTransform;
using Transform = System.Windows.Media.Transform;

namespace Gardenor.Welnovo.InkPage
{
    internal class SvgManager
    {
        private XmlDocument xmlDocument = new XmlDocument();

        #region

        private XmlElement rootNode;
        /// <summary>
        /// Set by CreateSvgFile; every stroke, image and background node is appended here, so those
        /// helpers depend on it being created first.
        /// </summary>
        private XmlElement gXmlElement;

        /// <summary>
        /// CreateSvg
        /// </summary>
        private void CreateSvg()
        {
            //新增xml注解
            XmlNode node = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "");
            xmlDocument.AppendChild(node);

            //创建根节点
            rootNode = xmlDocument.CreateElement("svg");
            rootNode.SetAttribute("xmlns", "http://www.w3.org/2000/svg");
            rootNode.SetAttribute("xmlns:xlink", "http://www.w3.org/1999/xlink");
            rootNode.SetAttribute("xmlns:xml", "http://www.w3.org/XML/1998/namespace");
            rootNode.SetAttribute("version", "1.0");

            xmlDocument.AppendChild(rootNode);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="filename"></param>
        public void Save(string filename)
        {
            xmlDocument.Save(filename);
        }

        /// <summary>
        /// 创建svg文件
        /// </summary>
        public void CreateSvgFile(System.Windows.FrameworkElement uIElement)
        {
            // `as` yields null for any other element type, and the Strokes access below then
            // throws.
            InkPageInkCanvas inkCanvas = uIElement as InkPageInkCanvas;

            CreateSvg();

            // An empty canvas leaves the document with only its root, so Save writes an empty
            // SVG.
            if (inkCanvas.Strokes.Count == 0 && inkCanvas.Children.Count == 0)
                return;

            //新增<g>节点 
            gXmlElement = xmlDocument.CreateElement("g");
            // Both axes use this one factor, which keeps the aspect ratio. Example: a work area
            // 1040 high and a canvas ActualHeight of 980 give (1040 - 60) / 980 = 1.
            double yScale = (SystemParameters.WorkArea.Height - 60d) / inkCanvas.ActualHeight;
            // Invariant formatting keeps '.' as the decimal separator whatever the current
            // culture, as SVG number syntax needs.
            gXmlElement.SetAttribute("transform", FormattableString.Invariant($"matrix({yScale}, 0, 0, {yScale}, 0, 0)"));
            rootNode.AppendChild(gXmlElement);

            //增加背景
            DrawBackground(Common.ScreenWidth, inkCanvas.ActualHeight, InkCanvasControl.ViewModel.ConfiguretionModel.Background.Color);

            // All strokes are written before any image, so in the SVG images paint above every
            // stroke whatever their order on the canvas.
            foreach (var stroke in inkCanvas.Strokes)
            {
                CreateStrokeNode(stroke);
            }

            foreach (var item in inkCanvas.Children)
            {
                // Children of any other type are left out of the export.
                if (item is InkPageImage)
                {
                    CreateImageNode(item as InkPageImage);
                }
            }

        }

        /// <summary>
        /// 新增笔迹节点
        /// </summary>
        /// <param name="stroke"></param>
        private void CreateStrokeNode(Stroke stroke)
        {
            XmlElement strokeNode = xmlDocument.CreateElement("path");
            string strokeColor = ColorToString(stroke.DrawingAttributes.Color);
            // The stroke's drawn geometry is widened to an outline, serialized with invariant
            // culture, and parsed by the Svg library into path data.
            Svg.Pathing.SvgPathSegmentList svgPathSegmentList = Svg.SvgPathBuilder.Parse(stroke.GetGeometry(stroke.DrawingAttributes).GetOutlinedPathGeometry().ToString(CultureInfo.InvariantCulture));
            strokeNode.SetAttribute("d", svgPathSegmentList.ToString());
            strokeNode.SetAttribute("style", "fill:" + strokeColor + ";stroke:" + strokeColor + ";");//设置内部和边框的颜色相同
            gXmlElement.AppendChild(strokeNode);
        }

        /// <summary>
        /// 创建图片节点
        /// </summary>
        /// <param name="inkPageImage"></param>
        private void CreateImageNode(InkPageImage inkPageImage)
        {
            XmlElement gNode = xmlDocument.CreateElement("g");
            // Left and Top become a translation, with width and height set on the image itself.
            gNode.SetAttribute("transform", FormattableString.Invariant($"matrix(1, 0, 0, 1, {inkPageImage.Left}, {inkPageImage.Top})"));

            XmlElement imageNode = xmlDocument.CreateElement("image");
            // The bitmap is embedded inline as a base64 PNG data URI, with href in the xlink
            // namespace.
            imageNode.SetAttribute("href", "http://www.w3.org/1999/xlink", "data:image/png;base64," + GetImageToBase64String(inkPageImage));
            imageNode.SetAttribute("width", FormattableString.Invariant($"{inkPageImage.Width}px"));
            imageNode.SetAttribute("height", FormattableString.Invariant($"{inkPageImage.Height}px"));

            gNode.AppendChild(imageNode);
            gXmlElement.AppendChild(gNode);
        }

        /// <summary>
        /// 绘制背景功能
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="brush"></param>
        private void DrawBackground(double width, double height, Brush brush)
        {
            XmlElement rectNode = xmlDocument.CreateElement("rect");
            string fillColor = InkColorToString(brush);

            rectNode.SetAttribute("width", width.ToString(CultureInfo.InvariantCulture));
            rectNode.SetAttribute("height", height.ToString(CultureInfo.InvariantCulture));
            rectNode.SetAttribute("fill", fillColor);

            gXmlElement.AppendChild(rectNode);
        }

        /// <summary>
        /// GetImageToBase64String
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private string GetImageToBase64String(System.Windows.Controls.Image image)
        {
            try
            {
                // A source that is not a BitmapSource becomes null here; any failure while
                // encoding lands in the catch.
                var bitmapSource = image.Source as System.Windows.Media.Imaging.BitmapSource;
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder { Frames = { System.Windows.Media.Imaging.BitmapFrame.Create(bitmapSource) } };
                encoder.Save(ms);
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception)
            {

            }
            // On failure the data URI is written with no payload.
            return "";
        }

        /// <summary>
        /// 笔迹颜色转字符串
        /// </summary>
        /// <param name="brush"></param>
        /// <returns></returns>
        private string InkColorToString(Brush brush)
        {
            // A solid brush's string is "#AARRGGBB"; removing two characters at index 1 drops the
            // alpha. Example: "#80FF0000" becomes "#FF0000", so transparency is lost.
            return brush.ToString().Remove(1, 2);
        }

        /// <summary>
        /// 颜色转字符串
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private string ColorToString(Color color)
        {
            return color.ToString().Remove(1, 2);
        }

        #endregion


    }
}
