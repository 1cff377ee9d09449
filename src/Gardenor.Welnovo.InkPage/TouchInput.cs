/*
 * Turns touch on the ink canvas into page navigation: vertical dragging, pinch zoom between 71%
 * and 500%, horizontal panning while zoomed in, and a double tap that resets the zoom to 100%.
 * Down and Up keep a list of the touch Ids currently on the screen, and ManipulationDelta uses its
 * count to tell a pinch from a drag. All four manipulation handlers return immediately while
 * IsEnabledTouch is set, so gestures act only when touch is not used for inking. A timer hides the
 * zoom percentage shortly after it is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示手势输入功能
    /// </summary>
    internal class TouchInput : IInput
    {
        /// <summary>
        /// Holds the timestamp, in milliseconds, of the last Up that did not complete a double tap;
        /// it is set to 0 after a double tap so a third tap does not count again.
        /// </summary>
        private int lastTouchTimestamp;

        /// <summary>
        /// Ids of the touches currently down, added in Down and removed in Up.
        /// </summary>
        private List<int> deviceIds = new List<int>();

        /// <summary>
        /// This divisor converts the deceleration figures into the per-millisecond-squared unit
        /// that WPF inertia expects.
        /// </summary>
        private const double perSecond = 1000000;

        /// <summary>
        /// Counts timer ticks, and the percentage text is hidden only once the count passes 1.
        /// </summary>
        private int ShowControlTimerCounter = 0;

        /// <summary>
        /// The vertical drag helper is created once, and its Element is set to the event source on
        /// every delta.
        /// </summary>
        private VerticalTransform pageDrag;

        /// <summary>
        /// The horizontal helper is created on the first horizontal pan, so ManipulationCompleted
        /// checks it for null.
        /// </summary>
        private HorizontalTransform horizontalTransform;

        /// <summary>
        /// 屏幕显示的最小倍数
        /// </summary>
        private const float MinScalePercent = 0.71f;

        /// <summary>
        /// 屏幕显示的最大倍数
        /// </summary>
        private const float MaxScalePercent = 5f;

        private readonly InkCanvasViewModel inkCanvasViewModel;
        private readonly DispatcherTimer showControlTimer = new DispatcherTimer();
        private Point scaleCenterPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchInput"/> class.
        /// </summary>
        /// <param name="inkCanvasViewModel">绘图控件的数据模型</param>
        public TouchInput(InkCanvasViewModel inkCanvasViewModel)
        {
            this.inkCanvasViewModel = inkCanvasViewModel;

            this.showControlTimer.Interval = TimeSpan.FromSeconds(2);

            this.showControlTimer.IsEnabled = true;

            this.showControlTimer.Tick += this.Timer_Tick;

            this.pageDrag = new VerticalTransform(this.inkCanvasViewModel.InkPageInkCanvas);
        }

        /// <inheritdoc/> 
        public void Down(object sender, InputEventArgs e)
        {
            //记录手势编号
            this.deviceIds.Add((e as TouchEventArgs).TouchDevice.Id);
            // Any new touch closes all five menu submenus.
            MenuControl.MenuViewModel.IsCommonSubmenuOpen = false;
            MenuControl.MenuViewModel.IsEraseSubmenuOpen = false;
            MenuControl.MenuViewModel.IsHighlighterPenSubmenuOpen = false;
            MenuControl.MenuViewModel.IsEnjoySubmenuOpen = false;
            MenuControl.MenuViewModel.IsSettingSubmenuOpen = false;
        }

        /// <inheritdoc/>
        public void Move(object sender, InputEventArgs e)
        {
            throw new NotImplementedException("该方法未实现");
        }

        /// <inheritdoc/>
        public void Up(object sender, InputEventArgs e)
        {
            // Two Ups more than 150 and less than 300 ms apart count as a double tap. For example,
            // Ups at 1000 and 1200 reset the zoom, while Ups at 1000 and 1100 just store 1100 as
            // the new reference.
            if ((e.Timestamp - this.lastTouchTimestamp > 150) && (e.Timestamp - this.lastTouchTimestamp < 300))
            {
                this.lastTouchTimestamp = 0;

                Matrix matrix = this.inkCanvasViewModel.InkPageInkCanvas.RenderTransform.Value;
                if (matrix.M11 != 1)
                {
                    // Scaling by the inverse of the current scale about the last pinch centre
                    // brings both axes back to 1; for example, an M11 of 2 is scaled by 0.5. The
                    // centre stays at 0, 0 until a pinch sets it.
                    matrix.ScaleAt(1.0 / matrix.M11, 1.0 / matrix.M22, this.scaleCenterPoint.X, this.scaleCenterPoint.Y);
                    this.inkCanvasViewModel.InkPageInkCanvas.RenderTransform = new MatrixTransform(matrix);
                }

                // After a reset, or when the scale was already 1, M11 is 1 here, so the text shows
                // 100%.
                this.ShowPercentTextBlock(matrix.M11);
            }
            else
            {
                this.lastTouchTimestamp = e.Timestamp;
            }

            // 移除手势编号
            int deviceId = (e as TouchEventArgs).TouchDevice.Id;

            if (this.deviceIds.Contains(deviceId))
            {

                this.deviceIds.Remove(deviceId);
            }

           
        }

        /// <summary>
        /// 异步操作开始
        /// </summary>
        /// <param name="parentControl">原始移动对象</param>
        /// <param name="e">事件状态对象</param>
        public void ManipulationStarting(UIElement parentControl, ManipulationStartingEventArgs e)
        {
            // Gestures are ignored while touch inking is enabled, and the event is then left
            // unhandled.
            if (this.inkCanvasViewModel.IsEnabledTouch)
            {
                return;
            }

            e.ManipulationContainer = parentControl;
            // Rotation is not among the allowed modes, and the canvas is extended by one screen
            // height before dragging starts.
            e.Mode = ManipulationModes.TranslateX | ManipulationModes.TranslateY | ManipulationModes.Scale;

            this.pageDrag.Extend(Common.ScreenHeight);
            e.Handled = true;
        }

        /// <summary>
        /// 异步操作执行过程
        /// </summary>
        /// <param name="e">事件状态对象</param>
        public void ManipulationDelta(ManipulationDeltaEventArgs e)
        {
            if (this.inkCanvasViewModel.IsEnabledTouch)
            {
                return;
            }

            InkPageInkCanvas decoratorContainer = e.OriginalSource as InkPageInkCanvas;

            this.pageDrag.Element = decoratorContainer;

            // The vertical drag is applied on every delta, whether one finger or several are down.
            this.pageDrag.Action(0, e.DeltaManipulation.Translation.Y);

            Matrix matrix = decoratorContainer.RenderTransform.Value;

            // 缩放值
            double scaleValue;
            
            // 两个及以上手指按下
            if (this.deviceIds.Count >= 2)
            {
                // A Scale.X above 1 zooms in and below 1 zooms out. A step is applied only while
                // the scale is below the maximum when zooming in, or above the minimum when
                // zooming out, and always about the screen centre.
                scaleValue = e.DeltaManipulation.Scale.X - 1;
                // 放大缩小
                if ((scaleValue > 0 && matrix.M11 < MaxScalePercent) || (scaleValue < 0 && matrix.M11 > MinScalePercent))
                {
                    this.scaleCenterPoint.X = Common.ScreenWidth / 2;
                    this.scaleCenterPoint.Y = Common.ScreenHeight / 2;
                    matrix.ScaleAt(e.DeltaManipulation.Scale.X, e.DeltaManipulation.Scale.X, this.scaleCenterPoint.X, this.scaleCenterPoint.Y);
                }

                // A single step can still overshoot, so the scale is clamped and the offset is
                // rescaled to keep OffsetX / (1 - M11) unchanged, which matches scaling about the
                // same centre. With a centre x of 960 and M11 of 5.2 reached from identity,
                // OffsetX is -4032, and -(-4032 × 4) / (1 - 5.2) gives -3840, which equals 960 ×
                // (1 - 5).
                if (matrix.M11 > MaxScalePercent)
                {
                    matrix.OffsetX = -(matrix.OffsetX * (MaxScalePercent - 1)) / (1 - matrix.M11);
                    matrix.M11 = MaxScalePercent;
                }
                else if (matrix.M11 < MinScalePercent)
                {
                    // The lower limit keeps the same ratio: a centre of 960 and an M11 of 0.7 give
                    // an OffsetX of 288, which is rescaled to 288 × 0.29 / 0.3 = 278.4, equal to
                    // 960 × (1 - 0.71).
                    matrix.OffsetX = (matrix.OffsetX * (1 - MinScalePercent)) / (1 - matrix.M11);
                    matrix.M11 = MinScalePercent;
                }

                // The vertical axis is clamped the same way, independently of the horizontal one.
                if (matrix.M22 > MaxScalePercent)
                {
                    matrix.OffsetY = -(matrix.OffsetY * (MaxScalePercent - 1)) / (1 - matrix.M22);
                    matrix.M22 = MaxScalePercent;
                }
                else if (matrix.M22 < MinScalePercent)
                {
                    matrix.OffsetY = (matrix.OffsetY * (1 - MinScalePercent)) / (1 - matrix.M22);
                    matrix.M22 = MinScalePercent;
                }

                // The percentage is shown only when this delta actually asked for a scale change.
                if (e.DeltaManipulation.Scale.X != 1)
                {
                    this.ShowPercentTextBlock(matrix.M11);
                }

                decoratorContainer.RenderTransform = new MatrixTransform(matrix);
            }
            else if (matrix.M11 > 1)
            {
                // With fewer than two touches, horizontal panning happens only when zoomed in
                // beyond 100%; at 100% or less, horizontal movement is ignored.
                if (this.horizontalTransform == null)
                {
                    this.horizontalTransform = new HorizontalTransform(this.inkCanvasViewModel.InkPageInkCanvas);
                }

                this.horizontalTransform.Action(e.DeltaManipulation.Translation.X, 0);
            }
            
            // The manipulation is completed as soon as an inertial delta arrives, after that delta
            // has been applied above, so inertia contributes at most one delta.
            if (e.IsInertial)
            {
                e.Complete();
            }

            e.Handled = true;
        }

        /// <summary>
        /// 异步操作执行过程
        /// </summary>
        /// <param name="e">事件状态对象</param>
        public void ManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            if (this.inkCanvasViewModel.IsEnabledTouch)
            {
                return;
            }

            // The resulting decelerations are 0.0048 for translation and 0.00048 for expansion, in
            // device-independent units per millisecond squared.
            e.TranslationBehavior = new InertiaTranslationBehavior()
            {
                InitialVelocity = e.InitialVelocities.LinearVelocity,
                DesiredDeceleration = 100 * 48.0 / perSecond,
            };
            e.ExpansionBehavior = new InertiaExpansionBehavior()
            {
                InitialVelocity = e.InitialVelocities.ExpansionVelocity,
                DesiredDeceleration = 10 * 48.0 / perSecond,
            };

            e.Handled = true;
        }

        /// <summary>
        /// 异步操作执行完毕的情况
        /// </summary>
        /// <param name="e">事件状态对象</param>
        public void ManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            if (this.inkCanvasViewModel.IsEnabledTouch)
            {
                return;
            }

            // Turns ManipulationEnabled off on the view model and finishes both drag helpers; the
            // horizontal one exists only if a pan took place.
            this.inkCanvasViewModel.ManipulationEnabled = false;
            this.pageDrag.Completed();

            if (this.horizontalTransform != null)
            {
                this.horizontalTransform.Completed();
            }

            e.Handled = true;
        }

        private void ShowPercentTextBlock(double scale)
        {
            // The scale is truncated to a whole percent; for example, 1.256 shows as 125%.
            this.inkCanvasViewModel.PercentTextBlock.Text = (int)(scale * 100) + "%";
            this.inkCanvasViewModel.PercentTextBlock.Visibility = Visibility.Visible;
            this.showControlTimer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            this.ShowControlTimerCounter++;
            // The timer already runs from construction and the counter is not reset when the text
            // is shown. The text is therefore hidden on the first or second 2-second tick
            // afterwards and the timer stops, with the counter back at 0.
            if (this.ShowControlTimerCounter > 1)
            {
               Dispatcher.CurrentDispatcher.Invoke(() =>
               {
                  if (this.inkCanvasViewModel.PercentTextBlock != null)
                  {
                    this.inkCanvasViewModel.PercentTextBlock.Visibility = Visibility.Hidden;
                  }
               });

                this.ShowControlTimerCounter = 0;
                this.showControlTimer.Stop();
            }
        }
    }
}
