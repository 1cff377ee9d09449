/*
 * Renders the ink canvas to a PNG file. It merges the stroke bounds with the top and bottom of
 * each image on the canvas to find the vertical extent. If the content is taller than
 * DefaultSaveHeight, or runs outside 0 to DefaultSaveHeight, it shifts everything so the topmost
 * item sits TranslateSize from the top. It then draws the canvas background, the images and the
 * stroke geometries into a DrawingVisual, rasterises that at Common.DefaultDPI and encodes it as
 * PNG. Any exception is written to the console and shown in a message box.
 */
using System.Windows;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Ink;
using System.Windows.Controls;

namespace Gardenor.Welnovo.InkPage
{
    public class SaveControlToPng : SaveUIElement
    {
        /// <summary>
        /// Extra pixels added below the content when the output grows past DefaultSaveHeight.
        /// </summary>
        private readonly int ExptendSize = 100;
        private readonly int TranslateSize = 50;

        public override void Save(FrameworkElement control, string savePath)
        {
            try
            {
                // For an empty stroke collection WPF returns Rect.Empty, whose Top is positive
                // infinity and Bottom negative infinity; the checks below then fall back to
                // default sizes.
                var bounds = InkCanvasControl.ViewModel.Strokes.GetBounds();
                var boundsTop = bounds.Top;
                var boundsBottom = bounds.Bottom;

                var saveHeight = DefaultSaveHeight;

                // The strokes are cloned so the shift below does not move the ink shown on screen.
                var strokecollection = InkCanvasControl.ViewModel.Strokes.Clone();
                Matrix matrix = new Matrix();

                foreach (var item in InkCanvasControl.ViewModel.InkPageInkCanvas.Children)
                {
                    if (item is Image)
                    {
                        var image = item as InkPageImage;
                        boundsTop = image.Top < boundsTop ? image.Top : boundsTop;
                        boundsBottom = image.Bottom > boundsBottom ? image.Bottom : boundsBottom;
                    }
                }

               
                // Catches the empty case, where Bottom is negative infinity, as well as content
                // lying wholly above the canvas.
                if (boundsBottom < 0)
                {
                    boundsBottom = DefaultSaveHeight;
                }

               
                var height = boundsBottom - boundsTop;
                if (height < 0)
                {
                    height = DefaultSaveHeight;
                }

               
                // Moves the topmost content to TranslateSize from the top, e.g. boundsTop -100
                // gives a shift of 150, boundsTop 300 gives -250.
                var translateHeight = TranslateSize - boundsTop;

                
                // Example: bounds from 200 to 3200 give a height of 3000. If that exceeds
                // DefaultSaveHeight, the output is 3100 tall and the content moves by -150 so it
                // starts at 50. Content that fits but crosses an edge is shifted at the default
                // height.
                if (height > DefaultSaveHeight)
                {
                    saveHeight = (int)height + ExptendSize;
                    matrix.Translate(0, translateHeight);
                }
                else if (boundsBottom > DefaultSaveHeight || boundsTop < 0)
                {
                    matrix.Translate(0, translateHeight);
                }

                
                // Passing false leaves stylus tip shapes untransformed; only point positions move.
                strokecollection.Transform(matrix, false);

                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    if (saveHeight < 0)
                    {
                        saveHeight = DefaultSaveHeight;
                    }

                   
                    // The background is drawn first, then the images, then the strokes, so ink
                    // paints over pictures.
                    drawingContext.DrawRectangle(InkCanvasControl.ViewModel.InkPageInkCanvas.Background, null,
                        new Rect(0, 0, DefaultSaveWidth, saveHeight));
                    foreach (var item in InkCanvasControl.ViewModel.InkPageInkCanvas.Children)
                    {
                        if (item is Image)
                        {
                            var image = item as InkPageImage;
                            // Images get the same vertical shift as the strokes so both stay
                            // aligned.
                            var rec = new Rect(image.Left, image.Top + matrix.OffsetY, image.Width, image.Height);
                            drawingContext.DrawImage(image.Source, rec);
                        }
                    }


                    foreach (var item in strokecollection)
                    {
                        // Only the colour is taken from each stroke's attributes; the filled shape
                        // comes from GetGeometry.
                        drawingContext.DrawGeometry(new SolidColorBrush(item.DrawingAttributes.Color), null,
                            item.GetGeometry());
                    }
                }
                // Pbgra32 keeps an alpha channel in the saved image.
                var bitmap = new RenderTargetBitmap(DefaultSaveWidth, saveHeight, Common.DefaultDPI, Common.DefaultDPI, PixelFormats.Pbgra32);
                bitmap.Render(drawingVisual);

               
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (var stream = File.Create(savePath))
                {
                    encoder.Save(stream);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                MessageBox.Show(ex.ToString(), App.HomeWindow.FindResource("Notice").ToString());
            }
        }
    }
}
