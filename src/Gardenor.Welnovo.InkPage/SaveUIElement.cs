using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    public abstract partial class SaveUIElement : ISave
    {
        /// <summary>
        /// The screen size is captured once, when the class is first used, so later resolution
        /// changes are not picked up.
        /// </summary>
        protected static readonly int DefaultSaveWidth = (int)Common.ScreenWidth;
        protected static readonly int DefaultSaveHeight = (int)Common.ScreenHeight;

        /// <summary>
        /// Renders the element to the given path. Each subclass picks the format.
        /// </summary>
        public abstract void Save(FrameworkElement uIElement, string savePath);

        /// <summary>
        /// ISave form: an element is rendered to SaveManager.ImagePath; anything else is ignored.
        /// </summary>
        public void Save(object obj)
        {
            if (obj is FrameworkElement)
            {
                Save(obj as FrameworkElement, SaveManager.ImagePath);
            }
        }
    }
}
