/*
 * Hands out ink drawing attributes by color: a 3-by-3 ellipse tip with curve fitting, kept in a
 * dictionary so each color gets one shared instance.
 */
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Media;

namespace Gardenor.WpsPlugin.BribeRia {
    internal sealed class DrawingAttributeFactory {
        Dictionary<Color, DrawingAttributes> drawingAttributeDic = new Dictionary<Color, DrawingAttributes>();
        private DrawingAttributes CreateInstance(Color color) {
            DrawingAttributes attributes = new DrawingAttributes {
                Color = color,
                Width = 3,
                Height = 3,
                StylusTip = StylusTip.Ellipse,
                FitToCurve = true
            };

            if (!drawingAttributeDic.ContainsKey(color)) {
                drawingAttributeDic.Add(color, attributes);
            }
            return attributes;
        }
        /// <summary>
        /// A color already seen returns the same object each time, so any change made to it is seen
        /// by every caller holding it.
        /// </summary>
        public DrawingAttributes GetDrawingAttributes(Color color) {
            if (drawingAttributeDic.ContainsKey(color)) {
                return drawingAttributeDic[color];
            } 
            else return CreateInstance(color);
        }
    }
}
