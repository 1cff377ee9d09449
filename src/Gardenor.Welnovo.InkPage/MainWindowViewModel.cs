/*
 * Holds main-window state and drives the ink canvas and menu through the static
 * InkCanvasControl.ViewModel and MenuControl.MenuViewModel, so both must exist before any method
 * here runs. It pages the canvas by one screen height and restores the default whiteboard-pen
 * state. It also exposes page button visibilities for binding and commits a stylus stroke when the
 * stylus is lifted.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using Gardenor.Welnovo.InkPage.Annotations;

namespace Gardenor.Welnovo.InkPage
{
    internal class MainWindowViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Both start at Visible, the default Visibility value, until the setters below change
        /// them. Those setters notify even when the value is unchanged.
        /// </summary>
        private Visibility pageUpButtonVisibility;
        private Visibility pageDownButtonVisibility;

        /// <summary>
        /// Builds a fresh VerticalTransform for each page turn, calls Action with minus one screen
        /// height and then calls Completed. PageUpDrag does the same with a positive height.
        /// </summary>
        public void PageDownDrag()
        {
            IPageDrag pageDrag = new VerticalTransform(InkCanvasControl.ViewModel.InkPageInkCanvas);
            pageDrag.Action(0, -Common.ScreenHeight);
            pageDrag.Completed();
        }

        public void PageUpDrag()
        {
            IPageDrag pageDrag = new VerticalTransform(InkCanvasControl.ViewModel.InkPageInkCanvas);
            pageDrag.Action(0, Common.ScreenHeight);
            pageDrag.Completed();
        }

        /// <summary>
        /// The menu backgrounds mark only the whiteboard pen as selected. This matches the pen
        /// attributes, Ink mode and enabled flags set below, and the selection is cleared as well.
        /// </summary>
        public void ResetDefaultStatus()
        {
            MenuControl.MenuViewModel.WhitePenBackground = Common.SelectedBackgroundColor;
            MenuControl.MenuViewModel.HighlighterBackground = Common.DefaultBackgroundColor;
            MenuControl.MenuViewModel.EraserBackground = Common.DefaultBackgroundColor;
            MenuControl.MenuViewModel.TouchBackground = Common.DefaultBackgroundColor;
            MenuControl.MenuViewModel.SelectBackground = Common.DefaultBackgroundColor;

            InkCanvasControl.ViewModel.DrawingAttributes =
                DrawingAttributesFactory.Initialize(InkCanvasControl.ViewModel.WhiteBoardPen);
            InkCanvasControl.ViewModel.InputMode = InkCanvasInputMode.Ink;
            InkCanvasControl.ViewModel.InkPageInkCanvas.Select(new StrokeCollection(), new System.Collections.Generic.List<UIElement>());
            InkCanvasControl.ViewModel.IsEnabledTouch = false;
            InkCanvasControl.ViewModel.IsInsertShape = false;
            InkCanvasControl.ViewModel.ConfiguretionModel.WhiteBoardPen.IsEnabled = true;
            InkCanvasControl.ViewModel.ConfiguretionModel.Highlighter.IsEnabled = false;
        }

        public bool IsShownScreenshotWindow { get; set; }

        public bool IsApplicationStarted { get; set; }

        public bool Shown { get; set; }

        public Visibility PageUpButtonVisibility
        {
            get => pageUpButtonVisibility;
            set
            {
                pageUpButtonVisibility = value;
                OnPropertyChanged("PageUpButtonVisibility");
            }
        }

        public Visibility PageDownButtonVisibility
        {
            get => pageDownButtonVisibility;
            set
            {
                pageDownButtonVisibility = value;
                OnPropertyChanged("PageDownButtonVisibility");
            }
        }

        /// <summary>
        /// Strokes are kept per stylus device id, so lifting one device commits only that device's
        /// stroke. The entry is removed after insertion, and a lift with no entry does nothing.
        /// </summary>
        public void StylusUp(StylusEventArgs e)
        {
            int key = e.StylusDevice.Id;
            if (StylusInput.StrokesDictionary.ContainsKey(key))
            {
                Stroke stroke = StylusInput.StrokesDictionary[key];
                (new InsertStrokeCommand(InkCanvasControl.ViewModel.InkPageInkCanvas)).Execute(stroke);
                StylusInput.StrokesDictionary.Remove(key);
            }
        }
    }
}
