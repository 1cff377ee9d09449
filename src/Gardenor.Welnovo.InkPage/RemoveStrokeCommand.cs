/*
 * Removes one given stroke from the canvas and puts it back on Uodo, keeping it in removeStroke
 * between the two; both steps hide the selection menu.
 */
using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 移除墨迹类。
    /// </summary>
    internal class RemoveStrokeCommand : RevocablerCommand
    {
        private readonly InkCanvasViewModel viewModel;

        //用于Undo操作中，恢复被删除的墨迹。
        private Stroke removeStroke;

        /// <summary>
        /// 初始化一个 <see cref="RemoveStrokeCommand"/> 的实例。
        /// </summary>
        /// <param name="viewModel">InkCanvas的ViewModel</param>
        public RemoveStrokeCommand(InkCanvasViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// 执行移除鼠标指向的stroke对象。
        /// </summary>
        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }

        /// <summary>
        /// 执行移除鼠标指向的stroke对象。
        /// </summary>
        public override void Execute(object parameter,bool isUndo)
        {
            // On an empty canvas nothing is registered or hidden.
            if (this.viewModel.Strokes.Count == 0)
            {
                return;
            }

            // Registered before the stroke is checked, so a parameter that is not a Stroke or is
            // not on the canvas still becomes an undo step.
            UndoCommandList.Add(this, isUndo);

            this.removeStroke = parameter as Stroke;
            if (this.viewModel.Strokes.Contains(this.removeStroke))
            {
                this.viewModel.Strokes.Remove(this.removeStroke);
            }
            this.viewModel.HideSelectionMenuControl();
        }

        /// <summary>
        /// 将Remove的stroke对象恢复。
        /// </summary>
        public override void Uodo()
        {
            // The stroke is re-added only if missing, and only then is it pushed for redo, so a
            // second Uodo on the same command does nothing.
            if (!this.viewModel.Strokes.Contains(this.removeStroke))
            {
                this.viewModel.Strokes.Add(this.removeStroke);
                this.viewModel.HideSelectionMenuControl();
                UndoObjectStack.Push(this.removeStroke);
            }
        }
    }
}
