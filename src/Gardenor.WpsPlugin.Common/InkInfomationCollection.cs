using System.Collections.Generic;

namespace Gardenor.WpsPlugin.Common
{
    /// <summary>
    /// The ink pictures the overlay saved in this show, by slide index (from 1).
    /// </summary>
    public static class InkInfomationCollection
    {
        private static readonly Dictionary<int, InkInfomation> InkInfomations = new Dictionary<int, InkInfomation>();

        public static int Count => InkInfomations.Count;

        /// <summary>
        /// A slide saved again replaces its earlier picture.
        /// </summary>
        public static void Add(int slideIndex, InkInfomation inkInfomation)
        {
            InkInfomations[slideIndex] = inkInfomation;
        }

        /// <summary>
        /// A slide without ink gives an empty entry, with no size.
        /// </summary>
        public static InkInfomation GetInkInfomation(int slideIndex)
        {
            return InkInfomations.TryGetValue(slideIndex, out var inkInfomation) ? inkInfomation : new InkInfomation();
        }

        public static void Remove(int slideIndex)
        {
            InkInfomations.Remove(slideIndex);
        }

        public static void Clear()
        {
            InkInfomations.Clear();
        }
    }
}
