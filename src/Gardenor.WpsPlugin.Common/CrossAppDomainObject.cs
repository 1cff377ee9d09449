using System;

namespace Gardenor.WpsPlugin.Common
{
    /// <summary>
    /// The object the ink overlay hosts on its IPC channel and the add-in calls through a proxy.
    /// Each call runs in the overlay process and raises the matching static event there.
    /// </summary>
    public class CrossAppDomainObject : MarshalByRefObject
    {
        public static event EventHandler SlideShowBegin;
        public static event EventHandler<SlideShowEndEventArgs> SlideShowEnd;
        public static event EventHandler<NextSlideShowEventArgs> NextSlideShow;
        public static event EventHandler<LastSlideShowEventArgs> LastSlideShow;
        public static event EventHandler<ColorChangedEventArgs> ColorChanged;

        /// <summary>
        /// A new show in a running overlay: the ink saved in the last show is forgotten first, as
        /// the overlay forgets its strokes.
        /// </summary>
        public void OnSlideShowBegin(object sender, EventArgs e)
        {
            InkInfomationCollection.Clear();
            SlideShowBegin?.Invoke(sender, e);
        }

        public void OnSlideShowEnd(object sender, int slideCount)
        {
            SlideShowEnd?.Invoke(sender, new SlideShowEndEventArgs(slideCount));
        }

        public void OnNextSlideShow(object sender, int currentIndex, int nextIndex)
        {
            NextSlideShow?.Invoke(sender, new NextSlideShowEventArgs(currentIndex, nextIndex));
        }

        public void OnLastSlideShow(object sender, int lastSlideIndex)
        {
            LastSlideShow?.Invoke(sender, new LastSlideShowEventArgs(lastSlideIndex));
        }

        public void OnColorChanged(object sender, int color)
        {
            ColorChanged?.Invoke(sender, new ColorChangedEventArgs(color));
        }

        /// <summary>
        /// Number of slides whose ink the overlay saved in this show.
        /// </summary>
        public int GetStrokesCount()
        {
            return InkInfomationCollection.Count;
        }
    }
}
