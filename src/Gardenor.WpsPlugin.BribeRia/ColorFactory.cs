using System.Windows.Media;

namespace Gardenor.WpsPlugin.BribeRia {
    /// <summary>
    /// Turns the colour values of SwitchColorFactory (OLE RGB, red in the low byte) into ink
    /// colours.
    /// </summary>
    internal static class ColorFactory {
        public static Color ToColor(int rgb) {
            return Color.FromRgb((byte)(rgb & 0xFF), (byte)((rgb >> 8) & 0xFF), (byte)((rgb >> 16) & 0xFF));
        }
    }
}
