/*
 * Writes the element as SVG by building it with SvgManager and saving it to the given path.
 */
using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    public class SaveControlToSvg : SaveUIElement
    {
        public override void Save(FrameworkElement uIElement, string savePath)
        {
            var manager = new SvgManager();
            manager.CreateSvgFile(uIElement);
            manager.Save(savePath);
        }
    }
}
