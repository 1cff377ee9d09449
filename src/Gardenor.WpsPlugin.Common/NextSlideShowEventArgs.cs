/*
 * Immutable event data that pairs the current slide index with the next slide index. Both are
 * fixed when constructed.
 */
using System;

namespace Gardenor.WpsPlugin.Common
{
    public class NextSlideShowEventArgs : EventArgs
    {
        public int CurrentSlideIndex { get; }
        public int NextSlideIndex { get; }

        public NextSlideShowEventArgs(int currentIndex, int nextIndex)
        {
            this.CurrentSlideIndex = currentIndex;
            this.NextSlideIndex = nextIndex;
        }
    }
}
