/*
 * Passes pen settings from the code that changes the pen to any listeners through one static
 * event. TemplateChangedEventArgs fills Size and TipColor from its arguments, with defaults of 6.0
 * and red, and only its WritePen constructor sets Pen. OnTemplateChanged raises TemplateChanged
 * with the sender and arguments it is given.
 */
using System;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    public class TemplateChangedEventArgs : EventArgs
    {
        public double Size { get; }
        public Color TipColor { get; }
        public WritePen Pen { get; }

        public TemplateChangedEventArgs()
        {
            this.Size = 6.0;
            this.TipColor = Colors.Red;
        }

        public TemplateChangedEventArgs(double size)
        {
            this.Size = size;
            this.TipColor = Colors.Red;

        }

        public TemplateChangedEventArgs(Color color)
        {
            this.Size = 6.0;
            this.TipColor = color;

        }

        public TemplateChangedEventArgs(Color color, double size)
        {
            this.Size = size;
            this.TipColor = color;

        }

        /// <summary>
        /// The pen must not be null; its Size and Color are copied here, so later changes to the
        /// pen do not change these properties.
        /// </summary>
        public TemplateChangedEventArgs(WritePen pen)
        {
            Pen = pen;
            Size = pen.Size;
            TipColor = pen.Color;
        }

    }

    public sealed class TemplateChangedEvent
    {
        /// <summary>
        /// Static, so the event keeps each subscriber referenced until it unsubscribes.
        /// </summary>
        public static event EventHandler<TemplateChangedEventArgs> TemplateChanged;

        public static void OnTemplateChanged(object sender, TemplateChangedEventArgs e)
        {
            // With no subscribers the call does nothing.
            if (TemplateChanged != null)
            {
                TemplateChanged(sender, e);
            }
        }

    }
}
