/*
 * An Image placed on an InkCanvas through the canvas's attached Left and Top properties. It
 * derives right and bottom edges from them and gives a bounds rectangle for point and rectangle
 * hit testing. Transform moves the image by a matrix's offsets and scales it by the matrix's
 * diagonal.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    internal class InkPageImage : Image
    {
        public double Left
        {
            get { return InkCanvas.GetLeft(this); }
            set { InkCanvas.SetLeft(this, value); }
        }

        public double Top
        {
            get { return InkCanvas.GetTop(this); }
            set { InkCanvas.SetTop(this, value); }
        }

        public double Right
        {
            get { return Left + Width; }
        }

        public double Bottom
        {
            get { return Top + Height; }
        }

        public Rect GetBounds()
        {
            // Unset InkCanvas Left or Top reads as NaN, so the bounds become Rect.Empty and both
            // HitTest overloads return false.
            if (double.IsNaN(Left) || double.IsInfinity(Left) || double.IsNaN(Top) || double.IsInfinity(Top))
                return Rect.Empty;
            return new Rect(Left, Top, Width, Height);
        }

        public void Transform(System.Windows.Media.Matrix matrix)
        {
            // Only OffsetX/OffsetY, M11 and M22 are read, so rotation or skew terms are ignored.
            // Example: Left 10 with OffsetX -30 gives -20, which is clamped to 0.
            Left += matrix.OffsetX;
            if (Left < 0)
            {
                Left = 0;
            }
            else if (Left + Width * matrix.M11 > Common.ScreenWidth)
            {
                // Keeps the right edge on screen, using the width after this call's scaling.
                Left = Common.ScreenWidth - Width * matrix.M11;
            }

            Top += matrix.OffsetY;
            if (Top < 0)
            {
                Top = 0;
            }
            // Size is scaled after positioning, so the new position rests on the pre-scale
            // offsets.
            Width *= matrix.M11;
            Height *= matrix.M22;
        }
    
        public bool HitTest(Point point)
        {
            return GetBounds().Contains(point);
        }


        public bool HitTest(Rect rect)
        {
            // This tests containment, not intersection: the whole rect must lie inside the bounds.
            return GetBounds().Contains(rect);
        }

    }
}
