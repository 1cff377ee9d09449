using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 整体变换
    /// </summary>
    public class AllTransform : IPageDrag, IPageExtend
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AllTransform"/> class.
        /// </summary>
        /// <param name="element">将要变换的对象.</param>
        public AllTransform(FrameworkElement element)
        {
            // The element is stored as given, and the public setter may replace it later.
            this.Element = element;
        }

        /// <summary>
        /// Gets or sets 将要变换的对象.
        /// </summary>
        public FrameworkElement Element { get; set; }

        /// <inheritdoc/>
        public void Action(double transformX, double transformY)
        {
        }

        /// <inheritdoc/>
        public void Completed()
        {
        }

        /// <inheritdoc/>
        public void Extend(double extendSize)
        {
        }
    }
}
