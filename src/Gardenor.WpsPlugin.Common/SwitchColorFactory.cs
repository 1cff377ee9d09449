using System;
using System.Threading;

namespace Gardenor.WpsPlugin.Common
{
    /// <summary>
    /// The colour cycle of the eraser button. The add-in and the overlay each keep one and advance
    /// it on the same presses, so both stand on the same colour. Colours are OLE RGB values (red
    /// in the low byte), as the host's pointer colour takes them.
    /// </summary>
    public class SwitchColorFactory
    {
        /// <summary>
        /// Red, green, yellow, black: the overlay's swatches in the same order.
        /// </summary>
        private static readonly int[] Colors = { 0x0000FF, 0x00FF00, 0x00FFFF, 0x000000 };

        /// <summary>
        /// How long the colour panel stays after the last switch, in milliseconds.
        /// </summary>
        private const int PanelShowTime = 3000;

        private readonly Timer timer;
        private int currentIndex;

        /// <summary>
        /// Raised once the panel time after the last switch has passed.
        /// </summary>
        public event EventHandler StopTimer;

        public SwitchColorFactory()
        {
            timer = new Timer(state => StopTimer?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// Moves to the next colour, starting again after the last, and returns it.
        /// </summary>
        public int SwitchColor()
        {
            currentIndex = (currentIndex + 1) % Colors.Length;
            timer.Change(PanelShowTime, Timeout.Infinite);
            return Colors[currentIndex];
        }

        public int GetCurrentColor()
        {
            return Colors[currentIndex];
        }

        public int GetCurrentIndex()
        {
            return currentIndex;
        }
    }
}
