/*
 * A float width and height returned by Utils.ScreenToClientSize.
 */
namespace Gardenor.WpsPlugin.EvleNo
{
    internal class Size
    {
        public float Width { get; set; }

        public float Height { get; set; }
    }
}
