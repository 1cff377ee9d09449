/*
 * Builds a shape stroke from two points according to the ShapeType currently set. DrawGeometry
 * creates the stroke, adds it to Strokes and runs an InsertStrokeCommand on the shared canvas.
 * CompleteDrawGeometry then replaces that same stroke's points using a new end point.
 * CompleteDrawGeometry does nothing until DrawGeometry has run, and afterwards it always reshapes
 * the most recent stroke. The point lists come from GenerateGeometry, picked by the switch in
 * GenerateGeometryPoints.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    public sealed class GeometryManager
    {
        public ShapeType ShapeType { get; set; }
        /// <summary>
        /// The stroke made by the last DrawGeometry call; it is the one that CompleteDrawGeometry
        /// reshapes.
        /// </summary>
        Stroke geometryStroke;
        readonly GenerateGeometry generateGeometry = new GenerateGeometry();

        public StrokeCollection Strokes { get; set; }

        public DrawingAttributes DrawingAttributes { get; set; }

        public GeometryManager()
        {
        }
        public GeometryManager(StrokeCollection strokes, DrawingAttributes drawingAttributes)
        {
            Strokes = strokes;
            DrawingAttributes = drawingAttributes;
        }

        public void DrawGeometry(Point startPoint, Point endPoint)
        {
            // Strokes must already be set, through the two-argument constructor or the property,
            // or the Add call fails on null.
            geometryStroke = new Stroke(GenerateGeometryPoints(startPoint,endPoint));
             Strokes.Add(geometryStroke);

             new InsertStrokeCommand(InkCanvasControl.ViewModel.InkPageInkCanvas).Execute(geometryStroke);
        }

        public void CompleteDrawGeometry(Point startPoint, Point endPoint)
        {
            // Assigning a new point collection reshapes the stroke in place, so it keeps its
            // identity inside Strokes.
            if(geometryStroke!=null)
            geometryStroke.StylusPoints = new StylusPointCollection(GenerateGeometryPoints(startPoint, endPoint));
        }

        StylusPointCollection GenerateGeometryPoints(Point startPoint,Point endPoint)
        {
            StylusPointCollection stylusPoints = null;
            switch (ShapeType)
            {
                case ShapeType.Ellipse:
                    stylusPoints = new StylusPointCollection(generateGeometry.GenerateEllipse(startPoint, endPoint));
                    break;
                case ShapeType.Rectangle:
                    stylusPoints = new StylusPointCollection(generateGeometry.GenerateRectangle(startPoint, endPoint));
                    break;
                case ShapeType.Line:
                    stylusPoints = new StylusPointCollection(generateGeometry.GenerateLine(startPoint, endPoint));
                    break;
                case ShapeType.RightTriangle:
                    stylusPoints = new StylusPointCollection(generateGeometry.GenerateRightTriangle(startPoint, endPoint));
                    break;
                case ShapeType.IsoscelesTriangle:
                    stylusPoints = new StylusPointCollection(generateGeometry.GenerateIsoscelesTriangle(startPoint, endPoint));
                    break;
                case ShapeType.Arrows:
                    stylusPoints = new StylusPointCollection(generateGeometry.GenerateArrows(startPoint, endPoint));
                    break;
                default:
                    // Unknown shape types give an empty collection; WPF's Stroke constructor and
                    // StylusPoints setter reject an empty collection with ArgumentException.
                    stylusPoints = new StylusPointCollection();
                    break;
            }

            return stylusPoints;
        }
    }

  
}
