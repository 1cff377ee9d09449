/*
 * Wraps an InkCanvasModel so that ink settings, strokes, layout and input flags bound from the
 * view raise change notifications, and places the floating menus shown for a selection. The
 * constructor loads pen configuration and strokes. After that, the host must assign
 * InkPageInkCanvas before any selection method runs, since those methods read its selection and
 * render transform. On each selection change the view calls InkCanvas_SelectionChanged. It hides
 * both menus, then creates the menu that fits the selection if needed, positions it and shows it
 * inside the given canvas.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using Gardenor.Welnovo.InkPage.Pens;

namespace Gardenor.Welnovo.InkPage
{
    internal class InkCanvasViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for every bound property below; the constructor creates it before any of
        /// those setters run.
        /// </summary>
        private InkCanvasModel model;

        /// <summary>
        /// These initializers give default pens, but the constructor replaces both with the pens
        /// from the loaded configuration.
        /// </summary>
        public WritePen WhiteBoardPen { get; } = new WhiteBoardPen();

        public WritePen HighlighterPen { get; } = new Highlighter();

        public ConfiguretionModel ConfiguretionModel { get; } = new ConfiguretionModel();

        public InkCanvasViewModel()
        {
            // Replaces the initializer instance with the stored configuration; the whiteboard pen
            // then starts enabled whatever was stored.
            ConfiguretionModel = ConfiguretionManager.LoadData();
            ConfiguretionModel.WhiteBoardPen.IsEnabled = true;
            // The model must exist before DrawingAttributes and Strokes are set below, because
            // their setters write straight into it. The negative right and bottom margins let the
            // canvas reach one screen width and two screen heights past its slot. For example, a
            // 1920 by 1080 screen gives Thickness(0, 0, -1920, -2160).
            model = new InkCanvasModel()
            {
                Margin = new Thickness(0, 0, -Common.ScreenWidth, -2 * Common.ScreenHeight),
                InputMode = InkCanvasInputMode.Ink
            };
            WhiteBoardPen = ConfiguretionModel.WhiteBoardPen;
            HighlighterPen = ConfiguretionModel.Highlighter;
            DrawingAttributes = DrawingAttributesFactory.Initialize(WhiteBoardPen);
            Strokes = (new SaveManager()).StrokesFromStream();
        }

        public InkCanvasInputMode InputMode
        {
            get => model.InputMode;
            set
            {
                model.InputMode = value;
                OnPropertyChanged("InputMode");
            }
        }

        public DrawingAttributes DrawingAttributes
        {
            get => model.DrawingAttributes;
            set
            {
                model.DrawingAttributes = value;
                OnPropertyChanged("DrawingAttributes");
            }
        }

        public StrokeCollection Strokes
        {
            get => model.Strokes;
            set
            {
                model.Strokes = value;
                OnPropertyChanged("Strokes");
            }
        }

        /// <summary>
        /// Margin and the three flags below skip the notification when the value is unchanged,
        /// while InputMode, DrawingAttributes, Strokes and Background notify on every set.
        /// </summary>
        public Thickness Margin
        {
            get => model.Margin;
            set
            {
                if (value == model.Margin)
                {
                    return;
                }
                model.Margin = value;
                OnPropertyChanged("Margin");
            }
        }

        public Brush Background
        {
            get => model.Background;
            set
            {
                model.Background = value;
                OnPropertyChanged("Background");
            }
        }

        public bool IsEnabledTouch
        {
            get => model.TouchEnabled;
            set
            {
                if (value == model.TouchEnabled)
                {
                    return;
                }
                model.TouchEnabled = value;
                OnPropertyChanged("IsEnabledTouch");
            }
        }

        public bool IsInsertShape
        {
            get => model.InsertShapeEnabled;
            set
            {
                if (value == model.InsertShapeEnabled)
                {
                    return;
                }
                model.InsertShapeEnabled = value;
                OnPropertyChanged("IsInsertShape");
            }
        }

        public bool ManipulationEnabled
        {
            get => model.IsManipulationEnabled;
            set
            {
                if (value == model.IsManipulationEnabled)
                {
                    return;
                }
                model.IsManipulationEnabled = value;
                OnPropertyChanged("ManipulationEnabled");
            }
        }

        public InkPageInkCanvas InkPageInkCanvas { get; set; }

        public TextBlock PercentTextBlock { get; set; }

        public StrokesSelectedMenuControl StrokesSelectedMenuControl { get; set; }

        public UIElementSelectedMenuControl UIElementSelectedMenuControl { get; set; }

        /// <summary>
        /// Hides the menus, then clears the canvas selection by selecting empty stroke and element
        /// collections.
        /// </summary>
        public void HideSelectionMenuControl()
        {
            HideSelectionMenu();
            InkPageInkCanvas.Select(new StrokeCollection(), new List<UIElement>());
        }

        /// <summary>
        /// Each menu is hidden only if it was created and is currently visible, so a call before
        /// any selection does nothing.
        /// </summary>
        public void HideSelectionMenu()
        {
            if (StrokesSelectedMenuControl != null && Visibility.Visible == StrokesSelectedMenuControl.Visibility)
            {
                StrokesSelectedMenuControl.Visibility = Visibility.Hidden;
            }
            if (UIElementSelectedMenuControl != null && Visibility.Visible == UIElementSelectedMenuControl.Visibility)
            {
                UIElementSelectedMenuControl.Visibility = Visibility.Hidden;
            }
        }

        public void InkCanvas_SelectionChanged(Canvas parentCanvas)
        {
            HideSelectionMenu();
            // When strokes and elements are both selected, only the element menu is shown.
            // Otherwise both helpers run and each returns early on an empty selection, so at most
            // one menu appears.
            if (InkPageInkCanvas.SelectionStrokes.Count > 0 && InkPageInkCanvas.SelectionUIElments.Count > 0)
            {
                SelectedUIElement(parentCanvas);
            }
            else
            {
                SelectedUIElement(parentCanvas);
                SelectedStrokeCollection(parentCanvas);
            }
        }

        private void SelectedUIElement(Panel parentControl)
        {
            if (InkPageInkCanvas.SelectionUIElments.Count <= 0)
            {
                return;
            }
            Rect selectionRect = InkPageInkCanvas.GetSelectionRect(InkPageInkCanvas.SelectionStrokes, InkPageInkCanvas.SelectionUIElments);
            if (UIElementSelectedMenuControl == null)
            {
                UIElementSelectedMenuControl = new UIElementSelectedMenuControl();
            }
            // Right-aligns the menu with the selection: Left 100, Width 300 and a 150-wide menu
            // give 250. Values at or below zero, or infinite, are clamped to 0.
            var menuLeft = (selectionRect.Left + selectionRect.Width) - UIElementSelectedMenuControl.Width;
            if (menuLeft <= 0 || double.IsInfinity(menuLeft))
                menuLeft = 0;
            Canvas.SetLeft(UIElementSelectedMenuControl, menuLeft);
            // Places the menu a tenth of a screen height above the selection and adds the canvas's
            // vertical render offset: Top 500, screen height 1000 and OffsetY -200 give 200.
            double menuTop = selectionRect.Top - 0.1 * Common.ScreenHeight + InkPageInkCanvas.RenderTransform.Value.OffsetY;
            if (menuTop <= 0 || double.IsInfinity(menuTop))
                menuTop = 0;
            Canvas.SetTop(UIElementSelectedMenuControl, menuTop);
            // The menu is created once and reused, so it is added to the panel only on the first
            // call.
            if (!parentControl.Children.Contains(UIElementSelectedMenuControl))
            {
                parentControl.Children.Add(UIElementSelectedMenuControl);
            }
            UIElementSelectedMenuControl.Visibility = Visibility.Visible;
        }

        private void SelectedStrokeCollection(Panel parentControl)
        {
            if (InkPageInkCanvas.SelectionStrokes.Count <= 0)
            {
                return;
            }
            // The early return above keeps GetBounds from ever seeing an empty collection.
            Rect bounds = InkPageInkCanvas.SelectionStrokes.GetBounds();
            if (StrokesSelectedMenuControl == null)
            {
                StrokesSelectedMenuControl = new StrokesSelectedMenuControl();
            }
            // Centres the menu over the strokes: Left 100, Width 300 and a 150-wide menu give 175.
            var menuLeft = bounds.Left + bounds.Width / 2 - StrokesSelectedMenuControl.Width / 2;
            if (menuLeft <= 0 || double.IsInfinity(menuLeft))
                menuLeft = 0;
            Canvas.SetLeft(StrokesSelectedMenuControl, menuLeft);
            // Same vertical rule as the element menu, measured from the strokes' bounds.
            double menuTop = bounds.Top - 0.1 * Common.ScreenHeight + InkPageInkCanvas.RenderTransform.Value.OffsetY;
            if (menuTop <= 0 || double.IsInfinity(menuTop))
                menuTop = 0;
            Canvas.SetTop(StrokesSelectedMenuControl, menuTop);
            if (!parentControl.Children.Contains(StrokesSelectedMenuControl))
            {
                parentControl.Children.Add(StrokesSelectedMenuControl);
            }
            StrokesSelectedMenuControl.Visibility = Visibility.Visible;
        }
    }
}
