/*
 * Immutable event data holding one integer color, fixed at construction.
 */
namespace Gardenor.WpsPlugin.Common
{
    public class ColorChangedEventArgs
    {
        public int Color { get; }

        public ColorChangedEventArgs(int color)
        {
            this.Color = color;
        }
    }
}
