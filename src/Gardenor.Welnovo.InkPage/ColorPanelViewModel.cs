/*
 * Exposes the whiteboard pen and highlighter size and colour commands for a colour panel. Every
 * getter reads InkCanvasControl.ViewModel at the moment it is called and wraps it in a new
 * command, so an InkCanvasControl must be constructed before these bindings are read for the
 * commands to reach a canvas.
 */
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 颜色面板类，设置白板笔与涂鸦笔的大小和颜色
    /// </summary>
    public class ColorPanelViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// 获取当前InkCanvas模型值
        /// </summary>
        private InkCanvasViewModel InkCanvasViewModel
        {
            // Read on each access rather than cached, so commands follow whichever canvas view
            // model was stored last.
            get => InkCanvasControl.ViewModel;
        }

        /// <summary>
        /// 白板笔大小命令
        /// </summary>
        public ICommand SetWhiteBoardPenTipSize
        {
            get => new SetWhiteBoardPenTipSizeCommand(InkCanvasViewModel);
        }

        /// <summary>
        /// 白板笔笔画颜色命令
        /// </summary>
        public ICommand SetWhiteBoardPenTipColor
        {
            get => new SetWhiteBoardPenTipColorCommand(InkCanvasViewModel);
        }

        /// <summary>
        /// 涂鸦笔大小命令
        /// </summary>
        public ICommand SetHighlighterTipSize
        {
            get => new SetHighlighterTipSizeCommand(InkCanvasViewModel);
        }

        /// <summary>
        /// 设置涂鸦笔笔画颜色命令
        /// </summary>
        public ICommand SetHighlighterTipColor
        {
            get => new SetHighlighterTipColorCommand(InkCanvasViewModel);
        }
    }

}
