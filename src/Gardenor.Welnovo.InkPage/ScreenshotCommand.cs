/*
 * Inserts a captured bitmap onto the ink canvas as an image placed below all existing content,
 * then shifts the view so the new image comes into sight. The size limits and the left margin are
 * derived from the screen size.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示截图插入对象的命令对象.
    /// </summary>
    internal class ScreenshotCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;

        /// <summary>
        /// On a 1920 by 1080 screen, these give a maximum of 1728 wide and 972 high, with a 96 left
        /// margin.
        /// </summary>
        private static readonly double ImageMaxWidth = Common.ScreenWidth * 0.9f;

        private static readonly double ImageMaxHeight = Common.ScreenHeight * 0.9f;

        private static readonly double MinMarginSize = Common.ScreenWidth * 0.05f;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenshotCommand"/> class.
        /// 初始化 <see cref="ScreenshotCommand"/> 类的实例.
        /// </summary>
        /// <param name="viewModel">绘图控件的 ViewModel 对象.</param>
        public ScreenshotCommand(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            // Any parameter that is not a BitmapSource, including null, is ignored.
            if (parameter == null || !(parameter is BitmapSource))
            {
                return;
            }

            BitmapSource source = parameter as BitmapSource;

            InkPageImage image = new InkPageImage { Source = source };
            // A source at least as large as the limit is shown at the limit, while a smaller one
            // is divided by the DPI factor; for example, 1000 with a Common.DPIX of 1.25 becomes
            // 800.
            image.Width = source.Width >= ImageMaxWidth ? ImageMaxWidth : (source.Width / Common.DPIX);
            image.Height = source.Height >= ImageMaxHeight ? ImageMaxHeight : (source.Height / Common.DPIY);
            image.Left = MinMarginSize;

            // stableSize becomes the largest bottom coordinate among all strokes and image
            // children, or 0 on a canvas with neither.
            double stableSize = this.inkCanvasViewModel.Strokes.Count > 0 ? this.inkCanvasViewModel.Strokes.GetBounds().Bottom : 0;

            foreach (object element in this.inkCanvasViewModel.InkPageInkCanvas.Children)
            {
                if (element is System.Windows.Controls.Image)
                {
                    var childrenImage = element as InkPageImage;
                    stableSize = childrenImage.Bottom > stableSize ? childrenImage.Bottom : stableSize;
                }
            }

            // Results above 10,000,000 are replaced by the canvas height minus the maximum image
            // height.
            if (stableSize > 10000000)
            {
                stableSize = this.inkCanvasViewModel.InkPageInkCanvas.ActualHeight - ImageMaxHeight;
            }

            // The image is placed 50 units below that content, and a negative result is replaced
            // by 50; for example, strokes ending at 600 put the top at 650.
            image.Top = stableSize + 50;

            if (image.Top < 0)
            {
                image.Top = 50;
            }

            // A negative width or height falls back to the maximum size.
            if (image.Width < 0)
            {
                image.Width = ImageMaxWidth;
            }

            if (image.Height < 0)
            {
                image.Height = ImageMaxHeight;
            }

            this.inkCanvasViewModel.InkPageInkCanvas.Children.Add(image);

            // The canvas is extended by one screen height before the offset changes, and Completed
            // is called only after the new transform is set.
            VerticalTransform transform = new VerticalTransform(this.inkCanvasViewModel.InkPageInkCanvas);
            transform.Extend(Common.ScreenHeight);

            Matrix matrix = this.inkCanvasViewModel.InkPageInkCanvas.RenderTransform.Value;
            // Only the vertical offset is replaced, so zoom and horizontal offset are kept. An
            // offset of -stableSize puts the bottom of the old content at the top of the view, so
            // with M22 at 1 the image appears 50 units below the top edge.
            matrix.OffsetY = -stableSize;
            this.inkCanvasViewModel.InkPageInkCanvas.RenderTransform = new MatrixTransform(matrix);

            transform.Completed();
        }
    }
}
