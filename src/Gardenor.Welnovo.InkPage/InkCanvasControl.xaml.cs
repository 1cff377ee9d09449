/*
 * Wires the main ink canvas to its view model and to its input handlers. The constructor publishes
 * the XAML-created view model through the static ViewModel property and gives it the canvas and a
 * progress text block. It also copies each saved picture listed by SaveImageConfigure into a
 * numbered temporary PNG. The Loaded handler then draws the grid and puts those copies back on the
 * canvas at their saved size and position. Stylus and touch events go to StylusInput and
 * TouchInput, while selection, erasing and double-click events go to the view model or to
 * commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Gardenor.Welnovo.InkPage
{

    /// <summary>
    /// 主画布控件
    /// </summary>
    public partial class InkCanvasControl : UserControl
    {
        /// <summary>
        /// Receives finger down and up events and every manipulation event; backgroundCanvas is
        /// passed to it when a manipulation starts.
        /// </summary>
        private TouchInput touchInput;
        /// <summary>
        /// Held through the IInput interface; receives stylus down, move and up events.
        /// </summary>
        private IInput stylusInput;
        /// <summary>
        /// Static so other controls, such as the colour panel, background and pen-style views, can
        /// reach the canvas view model; it holds the view model of the most recently constructed
        /// InkCanvasControl.
        /// </summary>
        internal static InkCanvasViewModel ViewModel { get; private set; }

        /// <summary>
        /// 主画布控件构造函数
        /// </summary>
        public InkCanvasControl()
        {
            InitializeComponent();
            // InitializeComponent sets the DataContext from XAML, so this cast must come after it;
            // any other DataContext type gives null and the next line throws
            // NullReferenceException.
            ViewModel = (DataContext as InkCanvasViewModel);
            ViewModel.InkPageInkCanvas = inkCanvas;
            ViewModel.PercentTextBlock = percentTextBlock;
            // Each side gets half the screen size: on a 1920 by 1080 screen, Left and Right are
            // 960 and Top and Bottom are 540.
            percentTextBlock.Margin = new Thickness()
            {
                Left = Common.ScreenWidth / 2,
                Right = Common.ScreenWidth / 2,
                Top = Common.ScreenHeight / 2,
                Bottom = Common.ScreenHeight / 2
            };

            // The image list must be loaded before GetNodeCount and ReadImageNode are used, both
            // here and again in UserControl_Loaded.
            SaveImageConfigure.LoadFile();
            for (int i = 0; i < SaveImageConfigure.GetNodeCount(); i++)
            {
                ImageInformation imageInformation = SaveImageConfigure.ReadImageNode(i);
                // The copy is named by its index, so node 2 becomes "2.png" under
                // Common.TemporaryImagePath; UserControl_Loaded rebuilds the same name to find it.
                string imagePath = string.Format("{0}{1}.png", Common.TemporaryImagePath, i);
                try
                {
                    // Overwrite is true, so a copy already at that name is replaced.
                    System.IO.File.Copy(imageInformation.Path, imagePath, true);
                }
                catch (System.IO.IOException)
                {
                    // A saved picture that is gone leaves no copy, so Loaded shows no stale one.
                    System.IO.File.Delete(imagePath);
                }

            }

            // The input handlers are created last, after ViewModel and its canvas have been set,
            // because both receive the view model.
            touchInput = new TouchInput(ViewModel);
            stylusInput = new StylusInput(ViewModel);

        }

        /// <summary>
        /// 主画布加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid type comes from the stored background configuration.
            GriddingManager griddingManager = new GriddingManager(inkCanvas);
            griddingManager.DrawGridding(ViewModel.ConfiguretionModel.Background.GriddingType);


            for (int i = 0; i < SaveImageConfigure.GetNodeCount(); i++)
            {
                ImageInformation imageInformation = SaveImageConfigure.ReadImageNode(i);
                string imagePath = string.Format("{0}{1}.png", Common.TemporaryImagePath, i);
                // A picture whose copy failed in the constructor is left out.
                if (!System.IO.File.Exists(imagePath))
                {
                    continue;
                }

                // Width, height and position come from the saved node rather than from the bitmap,
                // so the picture shows at its saved layout.
                InkPageImage image = new InkPageImage()
                {
                    Width = imageInformation.Size.Width,
                    Height = imageInformation.Size.Height,
                    Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagePath, UriKind.Absolute))
                };
                image.Left = imageInformation.Position.X;
                image.Top = imageInformation.Position.Y;

                // Pictures are added in node order, so later nodes are added after earlier ones.
                inkCanvas.Children.Add(image);
            }
        }

        /// <summary>
        /// 笔在InkCanvas上按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_StylusDown(object sender, StylusDownEventArgs e)
        {
            // Stylus down, move and up each go straight to the stylus handler, which receives the
            // canvas as sender.
            stylusInput.Down(sender, e);
        }

        /// <summary>
        /// 笔在InkCanvas上移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_StylusMove(object sender, StylusEventArgs e)
        {
            stylusInput.Move(sender, e);
        }

        /// <summary>
        /// 笔在InkCanvas上抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_StylusUp(object sender, StylusEventArgs e)
        {
            stylusInput.Up(sender, e);
        }

        /// <summary>
        /// 手指在InkCanvas上按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_TouchDown(object sender, TouchEventArgs e)
        {
            touchInput.Down(sender, e);
        }

        /// <summary>
        /// 手指在InkCanvas上抬起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_TouchUp(object sender, TouchEventArgs e)
        {
            touchInput.Up(sender, e);
        }

        /// <summary>
        /// 手指在InkCanvas上开始交互操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // backgroundCanvas rather than the sender is passed as the element the manipulation is
            // measured against.
            touchInput.ManipulationStarting(backgroundCanvas, e);
        }

        /// <summary>
        /// 手指在InkCanvas上进行缩放、移动、旋转操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            touchInput.ManipulationDelta(e);
        }

        /// <summary>
        /// 手指在InkCanvas上交互操作完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            touchInput.ManipulationCompleted(e);
        }

        /// <summary>
        /// 手指交互惯性开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
            touchInput.ManipulationInertiaStarting(e);
        }

        /// <summary>
        /// 笔划选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_SelectionChanging(object sender, InkPageInkCanvasSelectionChangingEventArgs e)
        {
            // Selection state is recomputed against backgroundCanvas whenever the selection
            // changes.
            ViewModel.InkCanvas_SelectionChanged(backgroundCanvas);
        }

        /// <summary>
        /// 笔画选择编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_SelectionEditing(object sender, InkPageInkCanvasSelectionEditingEventArgs e)
        {
            // The selection menu is hidden while strokes are moved or resized; once editing
            // finishes, InkCanvas_SelectionEdited calls InkCanvas_SelectionChanged again.
            ViewModel.HideSelectionMenu();
        }

        /// <summary>
        /// 笔划选择编辑完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_SelectionEdited(object sender, InkPageInkCanvasSelectionEditingEventArgs e)
        {
            ViewModel.InkCanvas_SelectionChanged(backgroundCanvas);
            // e.OldRect carries the selection bounds from before the edit and is handed to a new
            // SelectionChangedCommand for the canvas.
            new SelectionChangedCommand(ViewModel.InkPageInkCanvas).Execute(e.OldRect);
        }

        /// <summary>
        /// 笔画被橡皮擦除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InkCanvas_StrokeErasing(object sender, InkCanvasStrokeErasingEventArgs e)
        {
            // Each stroke is passed to RemoveStrokeCommand as the eraser removes it.
            new RemoveStrokeCommand(ViewModel).Execute(e.Stroke);
        }

        private void InkCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click resets the view; single clicks are ignored.
            if (e.ClickCount == 2)
            {
                // Matrix(1,0,0,1,0,0) is the identity, so any pan, zoom or rotation held in the
                // canvas RenderTransform is dropped.
                ViewModel.InkPageInkCanvas.RenderTransform = new MatrixTransform(new Matrix(1, 0, 0, 1, 0, 0));
            }
        }
    }
}
