/*
 * Immutable event data holding one slide index, which is fixed at construction.
 */
using System;

namespace Gardenor.WpsPlugin.Common
{
    public class LastSlideShowEventArgs : EventArgs
    {
        public int SlideIndex { get; }

        public LastSlideShowEventArgs(int lastSlideIndex)
        {
            this.SlideIndex = lastSlideIndex;
        }
    }
}
