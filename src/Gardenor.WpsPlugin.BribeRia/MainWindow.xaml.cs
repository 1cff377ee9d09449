/*
 * Drives an ink overlay window for a slide show. Events from CrossAppDomainObject are marshalled
 * onto the window's dispatcher. They show the window when a show begins, save each slide's ink to
 * a PNG and keep its strokes when the slide changes, and write an XML index of the saved images
 * when the show ends. When isOffice2013Above is false, pen input arrives as WM_POINTER messages
 * through WndProc, and ProcessPenPoint builds or erases strokes on defaultInkCanvas.
 * strokesDictionary and InkInfomationCollection, both keyed by slide index, carry per-slide state
 * from SaveInkToPng to the show-end handler.
 */
using Gardenor.Welnovo.InkPage;
using Gardenor.WpsPlugin.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Shapes;

namespace Gardenor.WpsPlugin.BribeRia {
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window {
        /// <summary>
        /// Native handle, set in Window_Loaded; it is zero until then, and the register and
        /// unregister calls are skipped while it is zero.
        /// </summary>
        IntPtr hwnd = IntPtr.Zero;

        /// <summary>
        /// Saved strokes per slide index, filled by SaveInkToPng with clones and read back when a
        /// slide is entered again.
        /// </summary>
        readonly Dictionary<int, StrokeCollection> strokesDictionary = new Dictionary<int, StrokeCollection>();

        /// <summary>
        /// Path of the eraser since pen down; each update hit-tests the whole path.
        /// </summary>
        List<Point> points;
        /// <summary>
        /// Stroke being drawn between WM_POINTERDOWN and WM_POINTERUP.
        /// </summary>
        Stroke stroke;
        bool isDown = false;

        readonly DrawingAttributeFactory attributeFactory = new DrawingAttributeFactory();
        readonly SwitchColorFactory switchColorFactory = new SwitchColorFactory();
        private bool isOffice2013Above;

        public MainWindow() {
            InitializeComponent();
            defaultInkCanvas.DefaultDrawingAttributes = attributeFactory.GetDrawingAttributes(Colors.Red);
            IpcFactory.ConnectClient();
            CrossAppDomainObject.SlideShowBegin += CrossAppDomainObject_SlideShowBegin;
            CrossAppDomainObject.SlideShowEnd += CrossAppDomainObject_SlideShowEnd;
            CrossAppDomainObject.NextSlideShow += CrossAppDomainObject_NextSlideShow;
            CrossAppDomainObject.LastSlideShow += CrossAppDomainObject_LastSlideShow;
            CrossAppDomainObject.ColorChanged += CrossAppDomainObject_ColorChanged;
            switchColorFactory.StopTimer += SwitchColor_StopTimer;
        }
        public MainWindow(bool isOffice) : this() {
            isOffice2013Above = isOffice;
        }

        /// <summary>
        /// Saves the ink of the given slide and clears the canvas; no stored strokes are restored
        /// here.
        /// </summary>
        private void CrossAppDomainObject_LastSlideShow(object sender, LastSlideShowEventArgs args) {
            Dispatcher.Invoke(() => {
                SaveInkToPng(args.SlideIndex);
            });
        }

        private void CrossAppDomainObject_NextSlideShow(object sender, NextSlideShowEventArgs args) {
            Dispatcher.Invoke(() => {
                SaveInkToPng(args.CurrentSlideIndex);
                // SaveInkToPng has already cleared the canvas, so a slide with no stored strokes
                // starts blank. A stored one is put back as the same collection object, which
                // later edits change directly.
                if (strokesDictionary.ContainsKey(args.NextSlideIndex)) {
                    defaultInkCanvas.Strokes = strokesDictionary[args.NextSlideIndex];
                }
            });
        }

        private void CrossAppDomainObject_SlideShowEnd(object sender, SlideShowEndEventArgs args) {
            try {
                Dispatcher.Invoke(() => {
                    if (hwnd != IntPtr.Zero && !isOffice2013Above) {
                        bool is_success = Win32.UnregisterPointerInputTarget(hwnd, PointerInputType.Pen);
                        if (!is_success) {
                            MessageBox.Show("注销失败");
                        }
                    }

                    // With no saved ink, no XML file is written.
                    if (strokesDictionary.Count <= 0) {
                        Hide();
                        return;
                    }
                    
                    InkInfoXmlFactory.CreateFile();
                    // One node is written per slide from 1 to SlideCount, whether or not the slide
                    // has ink. Node indexes are zero-based, so slide 3 writes node 2 with path
                    // "3.png", the name SaveInkToPng gives its file.
                    for (int pageNum = 1; pageNum <= args.SlideCount; pageNum++) {
                        int nodeIndex = pageNum - 1;
                        InkInfoXmlFactory.AppendSlideNode();
                        var info = InkInfomationCollection.GetInkInfomation(pageNum);
                        InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.IndexNode, pageNum.ToString(), nodeIndex);
                        InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.PositionNode, info.InkXPosition + "," + info.InkYPosition, nodeIndex);
                        InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.SizeNode, info.InkPngWidth + "," + info.InkPngHeight, nodeIndex);
                        InkInfoXmlFactory.WriteSlideChildrenNode(InkInfoXmlFactory.pathNode, pageNum + ".png", nodeIndex);
                    }

                    Hide();

                });
            } catch (Exception e) {
                // This runs on the channel's thread, so the window is hidden on its own thread.
                Dispatcher.Invoke(() => Hide());
                MessageBox.Show(e.ToString());
            }
        }

        private void CrossAppDomainObject_SlideShowBegin(object sender, EventArgs e) {
            Dispatcher.Invoke(() => {
                if (hwnd != IntPtr.Zero && !isOffice2013Above) {
                    bool is_success = Win32.RegisterPointerInputTarget(hwnd, PointerInputType.Pen);
                    if (!is_success) {
                        MessageBox.Show("注册失败");
                    }
                }

                // Ink stored or left on the canvas from a previous show is discarded before the new
                // show starts.
                strokesDictionary.Clear();
                defaultInkCanvas.Strokes.Clear();
                Show();

            });
        }

        private void CrossAppDomainObject_ColorChanged(object sender, ColorChangedEventArgs args) {
            Dispatcher.Invoke(() => {
                // The color panel is shown on each change and hidden again by
                // SwitchColor_StopTimer.
                if (panel.Visibility != Visibility.Visible) {
                    this.panel.Visibility = Visibility.Visible;
                }

                // The int from SwitchColor is turned into a Color by ColorFactory and set on the
                // default attributes. Only strokes started afterwards use it; strokes already
                // drawn keep the clone they were made with.
                int color = switchColorFactory.SwitchColor();
                defaultInkCanvas.DefaultDrawingAttributes.Color = ColorFactory.ToColor(color);

                // Panel children are matched to colors by position: the child at GetCurrentIndex
                // grows to 60 and the rest go back to 50.
                for (int i = 0; i < panel.Children.Count; i++) {
                    //放大被选中的颜色，其它色块不变
                    Ellipse ellipse = panel.Children[i] as Ellipse;

                    if (i == switchColorFactory.GetCurrentIndex()) {
                        ellipse.Height = ellipse.Width = 60;
                    } else ellipse.Height = ellipse.Width = 50;
                }
            });
        }

        private void SwitchColor_StopTimer(object sender, EventArgs e) {
            Dispatcher.Invoke(() => {
               this.panel.Visibility = Visibility.Hidden;
            });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // The handle exists by the time Loaded fires, so it is read here rather than in the
            // constructor.
            hwnd = new WindowInteropHelper(this).Handle;

            if (!isOffice2013Above) {
                //注册窗口消息的回调
                HwndSource.FromHwnd(hwnd).AddHook(WndProc);

                //注册笔设备的指针输入
                bool is_success = Win32.RegisterPointerInputTarget(hwnd, PointerInputType.Pen);
                if (!is_success) {
                    MessageBox.Show("注册设备失败!");
                }
            }

            //设置窗口不获取输入焦点
            int exWindowStyle = Win32.SetWindowLong(hwnd, Win32.GWL_EXSTYLE, Win32.WL_NEWLONG);
            if (exWindowStyle == 0) {
                MessageBox.Show("设置窗口不获取输入焦点失败");
            }

            Hide();
            System.Threading.Thread.Sleep(100);
            Show();
        }

        private void Window_Closed(object sender, EventArgs e) {

        }

        private void DefaultInkCanvas_TouchDown(object sender, TouchEventArgs e) {
            // A touch while in ink mode switches editing off, so finger contact does not draw.
            if (defaultInkCanvas.EditingMode == InkCanvasEditingMode.Ink) {
                defaultInkCanvas.EditingMode = InkCanvasEditingMode.None;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e) {
            Hide();
        }

        //处理WM_POINTER消息
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
            bool is_success;
            int pointerID;

            PointerInputType pointerInput = PointerInputType.Pen;
            PointerPenInfo penInfo = new PointerPenInfo();

            switch (msg) {
                case Win32.WM_POINTERENTER:
                case Win32.WM_POINTERDOWN:
                case Win32.WM_POINTERUP:
                case Win32.WM_POINTERUPDATE:
                case Win32.WM_POINTERLEAVE:
                    // Enter, down, up, update and leave all share this path: the pointer id comes
                    // from wParam and the position from lParam.
                    pointerID = (int)Win32.GetPointerIDWParam((uint)wParam.ToInt32());
                    is_success = Win32.GetPointerType((uint)pointerID, ref pointerInput);
                    if (!is_success) break;

                    // Only pen pointers become ink, but any pointer whose type was read is marked
                    // handled, touch included.
                    if (pointerInput == PointerInputType.Pen) {
                        is_success = Win32.GetPointerPenInfo((uint)pointerID, ref penInfo);
                        if (!is_success) break;
                        ProcessPenPoint(msg, penInfo, Win32.GetXLParam((uint)lParam.ToInt32()), Win32.GetYLParam((uint)lParam.ToInt32()));
                    }
                    handled = true;
                    break;

                // Message 1030 hides the window and unregisters the pen target; 1031 registers it
                // again and shows the window.
                case 1030:
                    Hide();
                    if (hwnd != IntPtr.Zero) {
                        is_success = Win32.UnregisterPointerInputTarget(hwnd, PointerInputType.Pen);
                    }
                    break;

                case 1031:
                    if (hwnd != IntPtr.Zero) {
                        is_success = Win32.RegisterPointerInputTarget(hwnd, PointerInputType.Pen);
                    }
                    Show();
                    break;
            }
            return IntPtr.Zero;
        }

        void ProcessPenPoint(int msg, PointerPenInfo penInfo, uint x, uint y) {
            // Screen pixels from lParam are turned into coordinates relative to this window.
            Point p = this.PointFromScreen(new Point(x, y));

            float pressure = penInfo.pressure;
            // Raw pen pressure is scaled by 1024 into the 0-to-1 range StylusPoint accepts; a raw
            // 512 gives 0.5.
            pressure /= 1024;
            StylusPoint sp = new StylusPoint(p.X, p.Y, pressure);

            switch (msg) {
                case Win32.WM_POINTERENTER:
                    // The eraser end or an inverted pen selects stroke erasing when the pen comes
                    // in range, and any other pen draws. The mode holds until the next enter.
                    if ((penInfo.penFlags & (uint)PenFlags.ERASER) > 0 || (penInfo.penFlags & (uint)PenFlags.INVERTED) > 0) {
                        defaultInkCanvas.EditingMode = InkCanvasEditingMode.EraseByStroke;
                    } else defaultInkCanvas.EditingMode = InkCanvasEditingMode.Ink;
                    break;
                case Win32.WM_POINTERDOWN:
                    isDown = true;

                    if (defaultInkCanvas.EditingMode == InkCanvasEditingMode.Ink) {
                        // The attributes are cloned so a later color change does not recolor this
                        // stroke.
                        stroke = new Stroke(new StylusPointCollection(new[] { sp }), defaultInkCanvas.DefaultDrawingAttributes.Clone());
                        defaultInkCanvas.Strokes.Add(stroke);
                    }
                    else if (defaultInkCanvas.EditingMode == InkCanvasEditingMode.EraseByStroke) {
                        // In erase mode a down starts a new path rather than a stroke.
                        points = new List<Point> { p };
                    }
                    break;
                case Win32.WM_POINTERUPDATE:
                    if (isDown) {
                        if (defaultInkCanvas.EditingMode == InkCanvasEditingMode.Ink) {
                            stroke.StylusPoints.Add(sp);
                        }
                        else if (defaultInkCanvas.EditingMode == InkCanvasEditingMode.EraseByStroke) {
                            points.Add(p);
                            // Each update tests the full path since down against the eraser shape
                            // and removes every stroke it touches.
                            StrokeCollection strokes = defaultInkCanvas.Strokes.HitTest(points, defaultInkCanvas.EraserShape);
                            defaultInkCanvas.Strokes.Remove(strokes);
                        }
                    }
                    break;
                case Win32.WM_POINTERUP:
                    isDown = false;
                    if (defaultInkCanvas.EditingMode == InkCanvasEditingMode.Ink) {
                        stroke.StylusPoints.Add(sp);
                    }
                    break;
            }
        }

        /// <summary>
        /// Renders the canvas ink to a PNG cropped to its bounds and records where it sat. It then
        /// stores a clone of the strokes under the slide index and clears the canvas for the next
        /// slide.
        /// </summary>
        void SaveInkToPng(int index) {
            // A slide whose ink was all erased keeps nothing saved earlier in the show.
            if (defaultInkCanvas.Strokes.Count <= 0) {
                strokesDictionary.Remove(index);
                InkInfomationCollection.Remove(index);
                return;
            }

            StrokeCollection strokes = defaultInkCanvas.Strokes;
            // Example: ink bounded at (120, 80) with size 300 by 150 is shifted by (-120, -80), so
            // it lands at the bitmap origin and the bitmap is 300 by 150.
            var rect = strokes.GetBounds();
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen()) {
                context.PushTransform(new TranslateTransform(-rect.X, -rect.Y));
                strokes.Draw(context);
            }

            // A zero-width or zero-height bound leaves the canvas as it is, with no file, record
            // or stored strokes.
            if (rect.Width <= 0 || rect.Height <= 0) return;

            // Sizes are truncated to whole pixels, so a width of 300.7 gives 300.
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)rect.Width, (int)rect.Height, DeviceDPI.DefaultDPI, DeviceDPI.DefaultDPI, PixelFormats.Pbgra32);
            bmp.Render(visual);
            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));

            // The name is the slide index plus .png, matching the path the show-end handler
            // writes.
            string FilePath = InkInfoXmlFactory.FileRootPath + index + ".png";
            using (var stream = File.Create(FilePath)) {
                encoder.Save(stream);
            }

            //保存当前页墨水的信息
            InkInfomation info = new InkInfomation {
                InkXPosition = (float)rect.X,
                InkYPosition = (float)rect.Y,
                InkPngWidth = (float)rect.Width,
                InkPngHeight = (float)rect.Height,
                InkPngPath = FilePath
            };

            // Position and size are in canvas coordinates, for the XML written at show end.
            InkInfomationCollection.Add(index, info);

            //保存墨迹
            StrokeCollection collection = strokes.Clone();

            if (!strokesDictionary.ContainsKey(index)) {
                strokesDictionary.Add(index, collection);
            } else strokesDictionary[index] = collection;

            defaultInkCanvas.Strokes.Clear();
        }
    }
}
