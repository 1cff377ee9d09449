/*
 * A WPF overlay window lets a pen user drag out a screen region to capture, or capture the whole
 * screen, and passes the image to a ScreenshotCommand built on InkCanvasControl.ViewModel. On load
 * it positions a draggable hint and hooks the native window procedure, registering the window for
 * pen pointer input. WndProc filters pen pointers and ProcessPenPoint turns their screen
 * coordinates into window points for the down, move and up handlers. Those handlers share
 * downPoint and isDown to draw the selection frame and capture on release. Each button path ends
 * in CloseWindow, which brings back the home window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System;
using Gardenor.Welnovo.CommonComponent;

namespace Gardenor.Welnovo.InkPage {
    /// <summary>
    /// Screenshot.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenshotWindow : Window {

        #region 构造函数

        /// <summary>
        /// 截图窗体的构造函数
        /// </summary>
        public ScreenshotWindow() {
            InitializeComponent();
        }

        #endregion

        #region 事件

        #region 窗口由关闭到打开事件

        /// <summary>
        /// 窗口由关闭到打开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
             
            // The hint width depends on the system language: 200 on Chinese systems, 300
            // otherwise. The thumb gets the same width so its drag area covers the whole hint.
            if (CheckedSystem.IsChineseSystem) {
                hintBorder.Width = 200;
                this.dragThumb.Width = 200;
            } else {
                hintBorder.Width = 300;
                this.dragThumb.Width = 300;
            }
            Point point = InkCanvasControl.ViewModel.ConfiguretionModel.ScreenshotHintLocation;
            // A saved location of (0,0) counts as never set. The default then puts the hint
            // against the right edge of the primary screen, vertically centred. For example, a
            // screen 1920 wide with a 300-wide hint gives X = 1620.
            if (point.X == 0 && point.Y == 0) {
                SetControlLocation(SystemParameters.FullPrimaryScreenWidth - hintBorder.Width, SystemParameters.FullPrimaryScreenHeight/2 - hintBorder.ActualHeight/2);
            } else {
                SetControlLocation(point.X, point.Y);
            }

            // The handle is kept in the hwnd field so that Window_Unloaded unregisters the same
            // pen target that is registered here.
            WindowInteropHelper wih = new WindowInteropHelper(this);
            this.hwnd = wih.Handle;
            HwndSource.FromHwnd(this.hwnd).AddHook(WndProc);
            Win32.RegisterPointerInputTarget(this.hwnd, PointerInputType.Pen);
        }

        #endregion

        #region 窗口关闭事件

        /// <summary>
        /// 窗口关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e) {
            // Undoes the pen registration made in Window_Loaded.
            Win32.UnregisterPointerInputTarget(hwnd, PointerInputType.Pen);   //取消消息
        }

        #endregion

        #region Window上的鼠标事件

        /// <summary>
        /// 窗口的鼠标按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e) {
        }

        /// <summary>
        /// 窗口的鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseMove(object sender, MouseEventArgs e) {
        }

        /// <summary>
        /// 窗口的鼠标弹起事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseUp(object sender, MouseButtonEventArgs e) {
        }

        #endregion

        #region 全屏截图按钮的单击事件

        /// <summary>
        /// 全屏截图按钮的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FullScreenButton_Click(object sender, RoutedEventArgs e) {
            // The window is hidden before capturing so that this overlay stays out of the
            // full-screen image.
            this.Hide();
            BitmapSource bs = ScreenshotManager.FullScreenshot();

            new ScreenshotCommand(InkCanvasControl.ViewModel).Execute(bs);
            CloseWindow();
        }

        #endregion

        #region 确认截图按钮的单击事件

        /// <summary>
        /// 确认截图按钮的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SureButton_Click(object sender, RoutedEventArgs e) {
            // sureButton only becomes visible after WelnovoStylusUp has filled snapImage.Source,
            // so this sends the most recently selected region.
            new ScreenshotCommand(InkCanvasControl.ViewModel).Execute(snapImage.Source);
            CloseWindow();
        }

        #endregion

        #region 关闭按钮单击

        /// <summary>
        /// 关闭按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e) {
            CloseWindow();
        }
        #endregion

        #region 拖动提示和选择框

        /// <summary>
        /// 拖动提示和选择框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DragThumb_DragDelta(object sender, DragDeltaEventArgs e) {
            // The new position is the thumb's current Canvas offsets plus the drag delta. Saving
            // it on every delta lets Window_Loaded restore it the next time the window opens.
            double x = Canvas.GetLeft(this.dragThumb) + e.HorizontalChange;
            double y = Canvas.GetTop(this.dragThumb) + e.VerticalChange;
            SetControlLocation(x, y);
            InkCanvasControl.ViewModel.ConfiguretionModel.ScreenshotHintLocation = new Point(x, y);
        }

        #endregion

        #region 获取窗口消息，截获触笔事件
        /// <summary>
        /// The hook always returns IntPtr.Zero. It marks a pointer message handled whenever
        /// GetPointerType succeeds, including for non-pen pointers. A pen message whose
        /// GetPointerPenInfo call fails breaks out before handled is set.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            switch (msg) {
                case WM_POINTERDOWN:
                case WM_POINTERUPDATE:
                case WM_POINTERUP:
                case WM_POINTERENTER:
                case WM_POINTERLEAVE:
                    {
                        uint pointerId = Win32.GetPointerIDWParam((uint)wParam.ToInt32());
                        // Pen is only an initial value for the ref argument; GetPointerType
                        // overwrites it when it succeeds.
                        PointerInputType pointerType = PointerInputType.Pen;

                        //调用GetPointerType()获取点的类型
                        if (Win32.GetPointerType(pointerId, ref pointerType)) {
                            if (pointerType == PointerInputType.Pen) { //触笔点

                                PointerPenInfo penInfo = new PointerPenInfo();

                                //调用GetPointerPenInfo()获取触笔信息，包括坐标和压感等
                                if (!Win32.GetPointerPenInfo(pointerId, ref penInfo))
                                    break;
                                // Enter and leave messages also reach ProcessPenPoint, but it has
                                // no case for them, so only down, update and up have an effect.
                                ProcessPenPoint(msg, penInfo,
                                    Win32.GetXLParam((uint)lParam.ToInt32()),
                                    Win32.GetYLParam((uint)lParam.ToInt32()));
                            }
                            handled = true;
                        }

                    }
                    break;
            }

            return IntPtr.Zero;
        }

        //处理触笔点的函数
        private void ProcessPenPoint(int msg, PointerPenInfo penInfo, uint x, uint y) {
            //根据屏幕坐标获取窗口内坐标
            Point penPoint = this.PointFromScreen(new Point(x, y));
            // Dispatcher.Invoke runs each handler synchronously, so the selection state is updated
            // before the hook returns.
            switch (msg) {
                case WM_POINTERDOWN:  //按下时触发
                    this.Dispatcher.Invoke(new Action(() => {
                        this.WelnovoStylusDown(penPoint);
                    }));
                    break;
                case WM_POINTERUP: //弹起时触发
                    this.Dispatcher.Invoke(new Action(() => {
                        this.WelnovoStylusUp(penPoint);
                    }));
                    break;
                case WM_POINTERUPDATE:    //移动时触发
                    this.Dispatcher.Invoke(new Action(() => {
                        this.WelnovoStylusMove(penPoint);
                    }));
                    break;
            }
        }

        #endregion
        #endregion

        #region 私有方法

        #region 触笔按下
        /// <summary>
        /// 触笔按下
        /// </summary>
        private void WelnovoStylusDown(Point downPoint) {
            // A new press discards the previous selection: the image is cleared, the frame is
            // collapsed and the confirm button is hidden until the next release.
            this.downPoint = downPoint;
            this.snapImage.Width = this.snapImage.Height = 0;
            this.snapImage.Source = null;
            this.rectangle.Width = this.rectangle.Height = 0;
            this.sureButton.Visibility = Visibility.Hidden;
            this.isDown = true;
        }
        #endregion

        #region 触笔弹起
        /// <summary>
        /// 触笔弹起
        /// </summary>
        private void WelnovoStylusUp(Point upPoint) {
            this.isDown = false;
            // A release at exactly the press point captures nothing and leaves the cleared state.
            // If only one coordinate matches, the capture still happens with a zero width or
            // height.
            if(upPoint == this.downPoint)
                return;
            double width = Math.Abs(upPoint.X - downPoint.X);
            double height = Math.Abs(upPoint.Y - downPoint.Y);
            // The two points are normalised so that (x,y) is the top-left corner and (xx,yy) the
            // bottom-right. For example, down (300,200) and up (100,250) give x=100, xx=300,
            // y=200, yy=250, width 200 and height 50.
            double x = 0, y = 0, xx = 0, yy = 0;
            if(upPoint.X > downPoint.X) {
                x = downPoint.X;
                xx = upPoint.X;
            }else {
                x = upPoint.X;
                xx = downPoint.X;
            }
            if (upPoint.Y > downPoint.Y) {
                y = downPoint.Y;
                yy = upPoint.Y;
            }else {
                y = upPoint.Y;
                yy = downPoint.Y;
            }
            // The capture origin is offset 6 up and left of the selection's top-left corner, while
            // the size stays width by height.
            this.snapImage.Source = ScreenshotManager.ScreenshotPart(x - 6, y - 6, width, height);
            this.snapImage.Width = width;
            this.snapImage.Height = height;
            // The confirm button is anchored 3 units beyond the selection's bottom-right corner.
            SetButtonPosition(xx + 3, yy + 3);
            this.sureButton.Visibility = Visibility.Visible;
        }
        #endregion

        #region 触笔移动
        /// <summary>
        /// 触笔移动
        /// </summary>
        private void WelnovoStylusMove(Point movePoint) {
            // Updates that arrive without a preceding press are ignored.
            if(!this.isDown)
                return;
            double width = Math.Abs(movePoint.X - downPoint.X);
            double height = Math.Abs(movePoint.Y - downPoint.Y);
            double x = movePoint.X > downPoint.X ? downPoint.X : movePoint.X;
            double y = movePoint.Y > downPoint.Y ? downPoint.Y : movePoint.Y;
            // While dragging, the image is placed at the selection's top-left so that the capture
            // shown on release lines up. The frame starts 3 units outside and is 7 units larger.
            // With width 200 it spans x-3 to x+204.
            Canvas.SetTop(this.snapImage, y);
            Canvas.SetLeft(this.snapImage, x);
            Canvas.SetTop(this.rectangle, y - 3);
            Canvas.SetLeft(this.rectangle, x - 3);
            this.rectangle.Width = width + 7;
            this.rectangle.Height = height + 7;
        }
        #endregion

        #region 关闭窗口
        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void CloseWindow() {
            // After closing, the home window's view-model flags are reset before the home window
            // is shown again.
            this.Close();
            App.HomeWindow.ViewModel.IsShownScreenshotWindow = false;
            App.HomeWindow.ViewModel.Shown = true;
            App.HomeWindow.Show();
        }
        #endregion

        /// <summary>
        /// 设置确认按钮的位置
        /// </summary>
        /// <param name="x">截图区域右侧起始点坐标</param>
        /// <param name="y">截图区域下侧起始点坐标</param>
        private void SetButtonPosition(double x, double y) {
            // By default the button's right side sits 8 units left of x, and its top is 100 units
            // above y. For example, x=803 with an 80-wide button gives left=715.
            double left = x - this.sureButton.Width - 8;
            double top = y - 100;
            //判断按钮是否超出屏幕
            if (y >= Common.ScreenHeight - this.sureButton.Height) {
                // Near the bottom of the screen the button moves up by one more of its heights. If
                // there is room to the right, left shifts right by its width; in the example
                // above, left becomes 795.
                top -= this.sureButton.Height;
                if (x < Common.ScreenWidth - this.sureButton.Width)
                    left = left + this.sureButton.Width;
            }
            Canvas.SetLeft(this.sureButton, left);
            Canvas.SetTop(this.sureButton, top);
        }
        #region 设置控件的位置
        /// <summary>
        /// 设置控件的位置
        /// </summary>
        private void SetControlLocation(double x, double y) {
            //设置拖动框的位置
            Canvas.SetLeft(this.dragThumb, x);
            // The thumb and the hint share one top-left corner, so dragging the thumb carries the
            // visible hint with it.
            Canvas.SetTop(this.dragThumb, y);
            //设置提示文本框的位置
            Canvas.SetLeft(this.hintBorder, x);
            Canvas.SetTop(this.hintBorder, y);
        }
        #endregion

        #endregion

        #region 字段
        /// <summary>
        /// These are the Win32 pointer message ids that WndProc intercepts.
        /// </summary>
        private const int WM_POINTERUPDATE = 0x0245;
        private const int WM_POINTERDOWN = 0x0246;
        private const int WM_POINTERUP = 0x0247;
        private const int WM_POINTERENTER = 0x0249;
        private const int WM_POINTERLEAVE = 0x024A;

        /// <summary>
        /// downPoint holds the press position in window coordinates. isDown stays true from a press
        /// until its release and gates move handling.
        /// </summary>
        private Point downPoint;
        private IntPtr hwnd;
        private bool isDown;

        #endregion
    }
}
