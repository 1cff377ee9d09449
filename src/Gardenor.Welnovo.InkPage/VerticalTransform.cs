/*
 * Scrolls a tall page element up and down within the screen height and grows the page when content
 * nears its bottom. It has two scroll paths: one moves a supplied TranslateTransform, and the
 * other rewrites the element's own RenderTransform matrix, taking its vertical scale into account.
 * Each path pairs Action, called for every drag step, with Completed, which snaps the offset back
 * into range and shows or hides the home window's page up and page down buttons. Extend lowers the
 * element's bottom margin by extendSize once ink or pictures reach the last screen of the page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 垂直变换类
    /// </summary>
    public class VerticalTransform : IPageDrag, IPageExtend
    {
        /// <summary>
        /// 变换元素
        /// </summary>
        public FrameworkElement Element { get; set; }

        public VerticalTransform() { }

        /// <summary>
        /// 垂直变换构造函数
        /// </summary>
        /// <param name="element"></param>
        public VerticalTransform(FrameworkElement element)
        {
            Element = element;
        }

        /// <summary>
        /// 根据拖动距离，移动页面
        /// </summary>
        /// <param name="translateTransform"></param>
        /// <param name="transformX"></param>
        /// <param name="transformY"></param>
        public void Action(TranslateTransform translateTransform, double transformX, double transformY)
        {
            if (Element==null)
            {
                return;
            }
            // A positive step applies while the page top is above the screen top, and a negative
            // one while the offset is above -(height - screen height). A 3000-high page on a 1080
            // screen allows Y down to -1920. The check uses the offset from before the move, so a
            // step can overshoot, and Completed corrects it.
            if ((transformY > 0 && translateTransform.Y < 0) || (transformY < 0 && translateTransform.Y > -(Element.ActualHeight-Common.ScreenHeight)))
            {
                translateTransform.Y += transformY;
            }
        }

        /// <summary>
        /// 完成移动页
        /// </summary>
        /// <param name="translateTransform"></param>
        public void Completed(TranslateTransform translateTransform)
        {
            if (Element == null)
            {
                return;
            }
            // max is the lowest allowed offset, for example 1080 - 3000 = -1920.
            double max = Common.ScreenHeight - Element.ActualHeight;
            // Both buttons are shown first, then the one for the edge that was reached is hidden.
            App.HomeWindow.ViewModel.PageUpButtonVisibility = Visibility.Visible;
            App.HomeWindow.ViewModel.PageDownButtonVisibility = Visibility.Visible;
            if (translateTransform.Y >= 0)
            {
                translateTransform.Y = 0;
                App.HomeWindow.ViewModel.PageUpButtonVisibility = Visibility.Hidden;
            }
            else if(translateTransform.Y <= max)
            {
                translateTransform.Y = max;
                App.HomeWindow.ViewModel.PageDownButtonVisibility = Visibility.Hidden;
            }
        }

        public void Action(double transformX,double transformY)
        {
            if (Element == null)
            {
                return;
            }
            Matrix matrix = Element.RenderTransform.Value;
            // This is the same rule as the other Action, but the height is scaled by M22: at zoom
            // 2 a 3000-high page allows offsets down to 1080 - 6000 = -4920.
            if ((transformY > 0 && matrix.OffsetY < 0) || 
                (transformY < 0 && matrix.OffsetY > Common.ScreenHeight-Element.ActualHeight*matrix.M22)) 
            {
                matrix.Translate(0, transformY);
            }
            // Matrix is a value type, so the translated copy takes effect only once it is assigned
            // back.
            Element.RenderTransform = new MatrixTransform(matrix);
        }

        public void Completed()
        {
            if (Element == null)
            {
                return;
            }
            Matrix matrix = Element.RenderTransform.Value;
            // max is computed with the scaled height, matching the limit used in Action.
            double max = Common.ScreenHeight - Element.ActualHeight * matrix.M22;
            App.HomeWindow.ViewModel.PageUpButtonVisibility = Visibility.Visible;
            App.HomeWindow.ViewModel.PageDownButtonVisibility = Visibility.Visible;
            if (matrix.OffsetY >= 0)
            {
                matrix.OffsetY = 0;
                App.HomeWindow.ViewModel.PageUpButtonVisibility = Visibility.Hidden;
            }
            else if (matrix.OffsetY <= max)
            {
                matrix.OffsetY = max;
                App.HomeWindow.ViewModel.PageDownButtonVisibility = Visibility.Hidden;
            }
            Element.RenderTransform = new MatrixTransform(matrix);
        }

        public void Extend(double extendSize)
        {
            if (Element == null)
            {
                return;
            }
            Thickness margin = Element.Margin;

            InkCanvas inkCanvas = Element as InkCanvas;
            // new Rect() has Bottom 0, so a page with no strokes starts from 0.
            Rect rect = inkCanvas.Strokes.Count > 0 ? inkCanvas.Strokes.GetBounds() : new Rect();
            double height = rect.Bottom;
            // height becomes the largest of the stroke bottom and each picture's Bottom.
            foreach (var child in inkCanvas.Children)
            {
                if (child is Image)
                {
                    InkPageImage image = child as InkPageImage;
                    height = image.Bottom > height ? image.Bottom : height;
                }
            }
            // The page grows only when content lies below the top of the last screen; a 3000-high
            // page on a 1080 screen grows once content reaches below 1920.
            if(height > Element.ActualHeight - Common.ScreenHeight)
            {
                margin.Bottom = margin.Bottom - extendSize;
            }

            Element.Margin = margin;
        }
    }
}
