/*
 * Lets a wide element be dragged only sideways within the range where it still covers the screen
 * width. One Action/Completed pair moves a TranslateTransform it is given; the other rewrites the
 * element's own RenderTransform matrix and scales the width by M11. Action moves only while the
 * offset is still inside that range, so one step can overshoot; Completed then snaps the offset to
 * the nearest limit. Extend widens the element when strokes come near its right end.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 横向变换。
    /// </summary>
    public class HorizontalTransform : IPageDrag, IPageExtend
    {
        public HorizontalTransform(FrameworkElement element)
        {
            this.Element = element;
        }

        /// <summary>
        /// 移动元素。
        /// </summary>
        /// <param name="translateTransform">元素偏移量。</param>
        /// <param name="transformX">鼠标移动X值。</param>
        /// <param name="transformY">鼠标移动Y值。</param>
        public void Action(TranslateTransform translateTransform, double transformX, double transformY)
        {
            if (this.Element == null)
                return;

            //避免重复拖动后将最左边的图像与SelectionControl左对齐。
            if (((transformX > 0) && (translateTransform.X < 0)) || ((transformX < 0) && (translateTransform.X > -(this.Element.ActualWidth - Common.ScreenWidth))))
            {
                translateTransform.X += transformX;
            }
        }

        /// <summary>
        /// 移动最后阶段。
        /// </summary>
        /// <param name="translateTransform">元素偏移量。</param>
        public void Completed(TranslateTransform translateTransform)
        {
            if (this.Element == null)
                return;

            // Negative whenever the element is wider than the screen; this is the lowest X
            // allowed.
            double elementWidthOffset = Common.ScreenWidth - this.Element.ActualWidth;
            if (translateTransform.X >= 0)
            {
                translateTransform.X = 0;
                return;
            }
            if (translateTransform.X <= elementWidthOffset)
            {
                translateTransform.X = elementWidthOffset;
            }
        }

        /// <summary>
        /// 移动元素。
        /// </summary>
        /// <param name="offsetX">移动的x值。</param>
        /// <param name="offsetY">移动的y值。</param>
        public void Action(double offsetX, double offsetY)
        {
            Matrix matrix = this.Element.RenderTransform.Value;
            // Width is multiplied by the scale M11: width 1000 at M11 = 2 on a 1000 screen gives a
            // lowest OffsetX of -1000.
            if ((offsetX > 0) && (matrix.OffsetX < 0) || (offsetX < 0) && (matrix.OffsetX > (Common.ScreenWidth - this.Element.ActualWidth * matrix.M11)))
            {
                matrix.Translate(offsetX, 0);
            }

            // The changed matrix is wrapped in a new MatrixTransform and assigned, so the move
            // takes effect.
            this.Element.RenderTransform = new MatrixTransform(matrix);
        }

        /// <summary>
        /// 移动结束事件,主要用于修正界面位置。
        /// </summary>
        public void Completed()
        {
            Matrix matrix = this.Element.RenderTransform.Value;

            // Same lower limit as in Action; a zoomed element can scroll further left.
            double minOffsetX = Common.ScreenWidth - this.Element.ActualWidth * matrix.M11;

            if (matrix.OffsetX >= 0)
            {
                matrix.OffsetX = 0;
            }
            else if (matrix.OffsetX <= minOffsetX)
            {
                matrix.OffsetX = minOffsetX;
            }
            this.Element.RenderTransform = new MatrixTransform(matrix);
        }

        public FrameworkElement Element { get; set; }

        public void Extend(double extendSize)
        {

            if (this.Element == null)
            {
                return;
            }

            Thickness margin = this.Element.Margin;
            // Width 3000 on a 1000 screen extends once a stroke's right edge passes 2000; with no
            // strokes the bounds are empty and nothing grows.
            if ((this.Element as InkCanvas).Strokes.GetBounds().Right > this.Element.ActualWidth - Common.ScreenWidth)
            {
                // Lowering the right margin by extendSize lets the element grow by that much to
                // the right.
                margin.Right -= extendSize;
            }

            this.Element.Margin = margin;
        }
    }
}
