/*
 * Paints the ink canvas as plain, ruled or squared paper. The one-argument DrawGridding sets a
 * tiled DrawingBrush, 60 units square, as the canvas Background; for None it instead puts the
 * configured background color on the shared view model. The two-argument DrawGridding clears the
 * canvas children and adds separate gray line Paths, sized from either the laid-out size or the
 * declared Width and Height. Both read their fill from
 * InkCanvasControl.ViewModel.ConfiguretionModel.Background, so that configuration must exist
 * before any drawing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Gardenor.Welnovo.InkPage
{
    public class GriddingManager
    {
        /// <summary>
        /// This is the canvas whose Background or Children are replaced. It is set once, in the
        /// constructor.
        /// </summary>
        readonly InkCanvas inkCanvas = null;
        /// <summary>
        /// Gap in device-independent units between ruled or grid lines; it is also the size of each
        /// background tile.
        /// </summary>
        const int LineWidth = 60;

        /// <summary>
        /// Holds the last type passed to either DrawGridding overload.
        /// </summary>
        public GriddingType GriddingType { get; set; }

        public GriddingManager(InkCanvas canvas)
        {
            inkCanvas = canvas;
        }

        /// <summary>
        /// 绘制直线方格
        /// </summary>
        /// <param name="type"></param>
        public void DrawGridding(GriddingType type)
        {
            this.GriddingType = type;
            uint lineWidth = 0;
            switch (type)
            {
                case GriddingType.Line:
                    lineWidth = LineWidth;
                    // Ruled paper: each tile is 60 units high and has a gray line along its top
                    // edge, so lines repeat every 60 units down the canvas.
                    DrawGridLine(inkCanvas, lineWidth, 0, Orientation.Horizontal);
                    break;
                case GriddingType.Gridding:
                    lineWidth = LineWidth; 
                    // Squared paper: each 60 by 60 tile is a filled rectangle with a gray outline
                    // 1 unit wide, which gives 60-unit cells.
                    DrawGridLine(inkCanvas, lineWidth, lineWidth);
                    break;
                case GriddingType.None:
                    // No tile brush is built here. Only the shared view model's Background is set,
                    // to the configured color.
                    InkCanvasControl.ViewModel.Background = InkCanvasControl.ViewModel.ConfiguretionModel.Background.Color;
                    break;
            }
        }

        public void DrawGridding(GriddingType type, bool isActual)
        {
            this.GriddingType = type;
            uint lineWidth = 0;
           
            // With both offsets at zero, DrawLine takes its early return and clears every child of
            // the canvas, not only earlier grid lines. This runs before any new lines are added.
            DrawLine(inkCanvas, 0, 0, Orientation.Vertical);
            switch (type)
            {
                case GriddingType.Line:
                    lineWidth = LineWidth; 
                    break;
                case GriddingType.Gridding:
                    lineWidth = LineWidth; 
                    // Vertical lines start at x = 0 and repeat every 60 units up to the measured
                    // width.
                    if (isActual)
                        DrawLine(inkCanvas, 0, lineWidth, Orientation.Vertical);
                    else
                        DrawLine(inkCanvas, 0, lineWidth, Orientation.Vertical, false);
                    break;
                case GriddingType.None:
                   
                    break;
            }
            // For Line and Gridding, this draws horizontal lines at y = 0, 60, 120 and so on. For
            // None, lineWidth is still 0, so the call only clears the children again.
            if (isActual)
                DrawLine(inkCanvas, lineWidth, 0, Orientation.Horizontal);
            else
                DrawLine(inkCanvas, lineWidth, 0, Orientation.Horizontal, false);
        }

        /// <summary>
        /// x and y swap roles with orientation. For Horizontal, y is the first line's offset and x
        /// is the step; for Vertical, x is the offset and y is the step. If both are zero or less,
        /// the canvas children are cleared and nothing is drawn. Lengths come from ActualWidth and
        /// ActualHeight, so the canvas must already be laid out. On a canvas 200 high, Horizontal
        /// with x = 60 and y = 0 adds lines at 0, 60, 120 and 180.
        /// </summary>
        private void DrawLine(InkCanvas canvas, double x, double y, Orientation orientation)
        {
            if (x <= 0 && y <= 0)
            {
                canvas.Children.Clear(); return;
            }

            var solidColorBrush = new SolidColorBrush
            {
                Color = Color.FromRgb(125, 125, 125)
            };
            switch (orientation)
            {
                case Orientation.Horizontal:
                    while (y < canvas.ActualHeight)
                    {
                        var horizontalPath = new Path
                        {
                            Fill = solidColorBrush,
                            Stroke = solidColorBrush,
                            StrokeThickness = 0.5
                        };
                        var horizontalLine = new LineGeometry
                        {
                            StartPoint = new Point(0, y),
                            EndPoint = new Point(canvas.ActualWidth, y)
                        };
                        horizontalPath.Data = horizontalLine;
                        canvas.Children.Add(horizontalPath);
                        y += x;
                    }
                    break;
                case Orientation.Vertical:
                    while (x < canvas.ActualWidth)
                    {
                        var veticalPath = new Path
                        {
                            Fill = solidColorBrush,
                            Stroke = solidColorBrush,
                            StrokeThickness = 0.5
                        };
                        var veticalLine = new LineGeometry
                        {
                            StartPoint = new Point(x, 0),
                            EndPoint = new Point(x, canvas.ActualHeight)
                        };
                        veticalPath.Data = veticalLine;
                        canvas.Children.Add(veticalPath);
                        x += y;
                    }
                    break;
            }

        }

        /// <summary>
        /// Follows the same offset and step rules, but the bounds come from Width and Height. If
        /// those are NaN because no size was set, every comparison with NaN is false and no line is
        /// added.
        /// </summary>
        private void DrawLine(InkCanvas canvas, double x, double y, Orientation orientation, bool isActual)
        {
            if (x <= 0 && y <= 0)
            {
                canvas.Children.Clear();
                return;
            }

            var solidColorBrush = new SolidColorBrush
            {
                Color = Color.FromRgb(125, 125, 125),
            };
            switch (orientation)
            {
                case Orientation.Horizontal:
                    while (y < canvas.Height)
                    {
                        var horizontalPath = new Path
                        {
                            Stroke = solidColorBrush,
                            StrokeThickness = 0.5
                        };
                        var horizontalLine = new LineGeometry
                        {
                            StartPoint = new Point(0, y),
                            EndPoint = new Point(canvas.Width, y)
                        };
                        horizontalPath.Data = horizontalLine;
                        canvas.Children.Add(horizontalPath);
                        y += x;
                    }
                    break;
                case Orientation.Vertical:
                    while (x < canvas.Width)
                    {
                        var veticalPath = new Path
                        {
                            Stroke = solidColorBrush,
                            StrokeThickness = 0.5
                        };
                        var veticalLine = new LineGeometry
                        {
                            StartPoint = new Point(x, 0),
                            EndPoint = new Point(x, canvas.Height)
                        };
                        veticalPath.Data = veticalLine;
                        canvas.Children.Add(veticalPath);
                        x += y;
                    }
                    break;
            }
        }

        /// <summary>
        /// Squared-paper brush: an x by y rectangle, filled with the configured background color
        /// and outlined 1 unit gray, tiled at its own size in absolute units without stretching.
        /// </summary>
        private void DrawGridLine(InkCanvas canvas, double x, double y)
        {
            DrawingBrush drawingBrush = new DrawingBrush();
            GeometryDrawing geometryDrawing = new GeometryDrawing
            {
                Brush = InkCanvasControl.ViewModel.ConfiguretionModel.Background.Color,
                Pen = new Pen(new SolidColorBrush(Colors.Gray), 1),
                Geometry = new RectangleGeometry(new Rect(0, 0, x, y))
            };
            drawingBrush.Drawing = geometryDrawing;
            drawingBrush.Stretch = Stretch.None;
            drawingBrush.TileMode = TileMode.Tile;
            drawingBrush.Viewport = new Rect(0, 0, x, y);
            drawingBrush.ViewportUnits = BrushMappingMode.Absolute;
            canvas.Background = drawingBrush;
        }

        /// <summary>
        /// Ruled-paper brush: a rectangle filled with the background color, x wide and 60 high,
        /// under a 1-unit gray line across its top, tiled every 60 units. It writes to the
        /// inkCanvas field, which every caller in this class also passes as canvas.
        /// </summary>
        private void DrawGridLine(InkCanvas canvas, double x, double y, Orientation orientation)
        {
            DrawingCollection drawings = new DrawingCollection
            {
                new GeometryDrawing
                {
                    Brush = InkCanvasControl.ViewModel.ConfiguretionModel.Background.Color,
                    Geometry = new RectangleGeometry(new Rect(0, 0, x, LineWidth))

                },
                new GeometryDrawing
                {
                    Pen = new Pen(Brushes.Gray, 1),
                    Geometry = new LineGeometry(new Point(0, 0), new Point(x, 0))
                }
            };
            DrawingGroup drawingGroup = new DrawingGroup();
            drawingGroup.Children = drawings;
            DrawingBrush drawingBrush = new DrawingBrush(drawingGroup)
            {
                Stretch = Stretch.None,
                TileMode = TileMode.Tile,
                Viewport = new Rect(0, 0, LineWidth, LineWidth),
                ViewportUnits = BrushMappingMode.Absolute
            };
            this.inkCanvas.Background = drawingBrush;
        }
    }
}
