/*
 * A float point returned by Utils.ScreenToClientPoint; negative when rejected.
 */
namespace Gardenor.WpsPlugin.EvleNo
{
    internal class Position
    {
        public float X { get; set; }

        public float Y { get; set; }
    }
}
