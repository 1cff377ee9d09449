using System;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 更改Stroke颜色类
    /// </summary>
    internal class ChangeStrokeColorCommand : RevocablerCommand
    {
        /// <summary>
        /// Keeps one instance across executions, so its fields hold only the most recent change.
        /// </summary>
        private readonly InkPageInkCanvas inkPageInkCanvas;

        private Color currentColor;
        private Stack<StrokeCollection> undoStrokesStack = new Stack<StrokeCollection>();
        private StrokeCollection currentStrokes = new StrokeCollection();
        private List<Color> previousColors = new List<Color>();
        /// <summary>
        ///  初始化一个ChangeStrokeColorCommand的实例。
        /// </summary>
        public ChangeStrokeColorCommand(InkPageInkCanvas inkCanvas)
        {
            this.inkPageInkCanvas = inkCanvas;
        }

        /// <summary>
        /// 设置选中墨迹的颜色，并把选中的墨迹传递到redoManager.
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            this.Execute(parameter, false);
        }

        /// <summary>
        /// 设置选中墨迹的颜色。
        /// </summary>
        /// <param name="parameter">执行对象，是paint颜色。</param>
        /// <param name="isUndo">true表示是Undo恢复，false表示是保存到UndoManager中。</param>
        public override void Execute(object parameter, bool isUndo)
        {
            if (parameter == null)
            {
                return;
            }

            // The parameter must be a colour string that Common.ColorFromString accepts.
            Color textColor = Common.ColorFromString(parameter.ToString());

            //正常情况下,会进入这个分支
            if (!isUndo)
            {
                // A snapshot of the selected strokes, so a later change of the selection leaves
                // the strokes that Uodo restores as they are.
                this.currentStrokes = new StrokeCollection(this.inkPageInkCanvas.SelectionStrokes);
            }
            else //Undo情况下会使用这个分枝,以恢复被已经changestorkecolor后的stroke
            {
                // A redo reuses the strokes saved by the last Uodo; the stack must be non-empty or
                // Pop throws.
                this.currentStrokes = this.undoStrokesStack.Pop();
            }

            //更改stroke颜色
            // Only this run's colours are kept, in stroke order, so Uodo restores by index.
            this.previousColors.Clear();
            foreach (var eachStroke in this.currentStrokes)
            {
                this.previousColors.Add(eachStroke.DrawingAttributes.Color);
                eachStroke.DrawingAttributes.Color = textColor;
            }

            this.currentColor = textColor;

            //这里是保存stroke颜色更改的历史记录,以便用于undo
            UndoCommandList.Add(this, isUndo);
        }

        public override void Uodo()
        {
            // The index check skips strokes with no recorded colour.
            for (var index = 0; index < this.currentStrokes.Count; index++)
            {
                if (index < this.previousColors.Count)
                    this.currentStrokes[index].DrawingAttributes.Color = this.previousColors[index];
            }

            // Saved so a later redo recolours the same strokes rather than the current selection.
            this.undoStrokesStack.Push(this.currentStrokes);

            UndoObjectStack.Push(this.currentColor);
        }
    }
}
