/*
 * Immutable event data carrying a slide count, fixed when the instance is constructed.
 */
using System;

namespace Gardenor.WpsPlugin.Common
{
    public class SlideShowEndEventArgs : EventArgs
    {
        public int SlideCount { get; }

        public SlideShowEndEventArgs(int count)
        {
            this.SlideCount = count;
        }
    }
}
