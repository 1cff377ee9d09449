/*
 * Handles mouse input on the ink canvas for two tasks: dragging out a shape while shape insertion
 * is on, and scrolling the page with the wheel. The press position is stored in a field so that
 * each later move can redraw the shape from that fixed corner to the pointer.
 */
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示鼠标输入功能
    /// </summary>
    internal class MouseInput : IInput
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;

        /// <summary>
        /// This is the canvas-relative position of the last press made while inserting a shape, and
        /// it stays unchanged for the whole drag.
        /// </summary>
        private Point downPoint;

        /// <summary>
        /// Created on the first wheel event and reused for every later one.
        /// </summary>
        private IPageDrag pageDrag;

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseInput"/> class
        /// 初始化 <see cref="MouseInput"/> 的新实例
        /// </summary>
        /// <param name="viewModel">绘图控件的数据模型</param>
        public MouseInput(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        /// <summary>
        /// 按键输入函数实现
        /// </summary>
        /// <param name="sender">事件的发送者</param>
        /// <param name="e">事件对象的状态</param>
        public void Down(object sender, InputEventArgs e)
        {
            MouseButtonEventArgs mouseButtonEventArgs = e as MouseButtonEventArgs;
            // When shape insertion is off, a press does nothing here.
            if (this.inkCanvasViewModel.IsInsertShape)
            {
                this.downPoint = mouseButtonEventArgs.GetPosition(this.inkCanvasViewModel.InkPageInkCanvas);

                // The shape starts at zero size at the press point, and Move then redraws it.
                this.inkCanvasViewModel.InkPageInkCanvas.GeometryManager.DrawGeometry(this.downPoint, this.downPoint);
            }
        }

        /// <summary>
        /// 鼠标移动的输入处理
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件对象的状态</param>
        public void Move(object sender, InputEventArgs e)
        {
            MouseEventArgs mouseEventArgs = e as MouseEventArgs;

            if (this.inkCanvasViewModel.IsInsertShape)
            {
                // Every move while IsInsertShape is set redraws the shape between the stored press
                // point and the current pointer position.
                this.inkCanvasViewModel.InkPageInkCanvas.GeometryManager.CompleteDrawGeometry(this.downPoint, mouseEventArgs.GetPosition(this.inkCanvasViewModel.InkPageInkCanvas));
            }
        }

        /// <summary>
        /// 功能未实现
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件对象的状态</param>
        public void Up(object sender, InputEventArgs e)
        {
            throw new System.NotImplementedException("未实现鼠标抬起事件");
        }

        /// <summary>
        /// 滚轮操作实现
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件对象的状态</param>
        public void MouseWheel(object sender, InputEventArgs e)
        {
            if (this.pageDrag == null)
            {
                this.pageDrag = new VerticalTransform(this.inkCanvasViewModel.InkPageInkCanvas);
            }

            MouseWheelEventArgs mouseWheelEventArgs = e as MouseWheelEventArgs;

            // The raw wheel delta, typically plus or minus 120 per notch, is passed as the
            // vertical amount with no horizontal part. Completed is called after every event
            // because a wheel gives no separate end event.
            this.pageDrag.Action(0, mouseWheelEventArgs.Delta);

            this.pageDrag.Completed();
        }
    }
}
