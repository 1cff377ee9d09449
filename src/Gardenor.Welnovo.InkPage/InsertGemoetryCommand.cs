/*
 * Gets the canvas ready to place a shape. The parameter's string chooses the ShapeType, which goes
 * to the canvas's geometry manager; shape insertion is flagged, ink input is turned off, the
 * selection menu is hidden and the pen, select, highlighter and eraser buttons lose their
 * highlight.
 */
using System;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 插入图形命令。
    /// </summary>
    internal class InsertGemoetryCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;
        private readonly MenuViewModel menuViewModel;
        /// <summary>
        /// 初始化一个 <see cref="InsertGemoetryCommand"/>的实例。
        /// </summary>
        /// <param name="viewMode"></param>
        public InsertGemoetryCommand(InkCanvasViewModel viewMode)
        {
            this.inkCanvasViewModel = viewMode;
        }

        public InsertGemoetryCommand(InkCanvasViewModel viewMode,MenuViewModel menuViewModel)
        {
            this.inkCanvasViewModel = viewMode;
            this.menuViewModel = menuViewModel;
        }

        /// <summary>
        /// 根据参数确定要插入的形状类型。
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            ShapeType shapeType = ShapeType.None;
            // Matches by enum name, so the parameter's string must equal a ShapeType name exactly;
            // with no match the type stays None.
            foreach (var type in Enum.GetValues(typeof(ShapeType)))
            {
                if (type.ToString() == parameter.ToString())
                {
                    shapeType = (ShapeType)type;
                }
            }

            this.inkCanvasViewModel.InkPageInkCanvas.GeometryManager.ShapeType = shapeType;
            this.inkCanvasViewModel.IsInsertShape = true;
            // With input mode None the canvas neither draws ink nor selects while the shape is
            // being placed.
            this.inkCanvasViewModel.InputMode = InkCanvasInputMode.None;
            this.inkCanvasViewModel.HideSelectionMenuControl();

            this.menuViewModel.WhitePenBackground = Common.DefaultBackgroundColor;
            this.menuViewModel.SelectBackground = Common.DefaultBackgroundColor;
            this.menuViewModel.HighlighterBackground = Common.DefaultBackgroundColor;
            this.menuViewModel.EraserBackground = Common.DefaultBackgroundColor;
        }
    }
}
