/*
 * Forwards toolbar layout, submenu flags and button highlight brushes to one MenuModel and raises
 * a change notification for each bound property. The constructor sets a bottom-centred horizontal
 * layout, highlights the pen button and, if InkCanvasControl.ViewModel already exists, applies the
 * saved menu location from its configuration. The command properties read
 * InkCanvasControl.ViewModel at call time, so the canvas view model must be created before this
 * one, or both the saved location and the commands' canvas reference are missed. Brush and
 * placement setters skip unchanged values; layout and submenu setters always notify.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using Gardenor.Welnovo.InkPage.Annotations;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// Holds toolbar layout, submenu open states and the button backgrounds that mark the active
    /// tool.
    /// </summary>
    internal class MenuViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Created once in the constructor and never replaced; every bound property below reads and
        /// writes through it.
        /// </summary>
        private MenuModel model;

        public MenuViewModel()
        {
            // Default layout is a horizontal toolbar centred along the bottom edge.
            model = new MenuModel()
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                SubMenuLocation = System.Windows.Controls.Primitives.PlacementMode.Top
            };
            // Matches InkCanvasViewModel, whose constructor forces the whiteboard pen enabled, so
            // the pen button starts highlighted.
            WhitePenBackground = Common.SelectedBackgroundColor;
            // The saved menu location applies only once the canvas view model exists; otherwise
            // the bottom default stays.
            if (InkCanvasControl.ViewModel != null)
            {
                // This re-runs the full layout on top of the defaults set above. Example: a saved
                // Left location ends as a vertical toolbar on the left edge, centred vertically,
                // with submenus opening to the right.
                SetMenuLocation(InkCanvasControl.ViewModel.ConfiguretionModel.MenuLocation);
            }
        }

        /// <summary>
        /// The layout setters have no equality guard, so every assignment raises a notification
        /// even when the value is unchanged; SetMenuLocation's reset therefore notifies on each
        /// call.
        /// </summary>
        public System.Windows.Controls.Orientation Orientation
        {
            get => model.Orientation;
            set
            {
                model.Orientation = value;
                OnPropertyChanged("Orientation");
            }
        }

        public System.Windows.HorizontalAlignment HorizontalAlignment
        {
            get => model.HorizontalAlignment;
            set
            {
                model.HorizontalAlignment = value;
                OnPropertyChanged("HorizontalAlignment");
            }
        }

        public System.Windows.VerticalAlignment VerticalAlignment
        {
            get => model.VerticalAlignment;
            set
            {
                model.VerticalAlignment = value;
                OnPropertyChanged("VerticalAlignment");
            }
        }

        /// <summary>
        /// The submenu flags are independent: opening one here does not close any other.
        /// </summary>
        public bool IsCommonSubmenuOpen
        {
            get => model.IsCommonSubmenuOpen;
            set
            {
                model.IsCommonSubmenuOpen = value;
                OnPropertyChanged("IsCommonSubmenuOpen");
            }
        }

        public bool IsEraseSubmenuOpen
        {
            get => model.IsEraseSubmenuOpen;
            set
            {
                model.IsEraseSubmenuOpen = value;
                OnPropertyChanged("IsEraseSubmenuOpen");
            }
        }

        public bool IsHighlighterPenSubmenuOpen
        {
            get => model.IsHighlighterPenSubmenuOpen;
            set
            {
                model.IsHighlighterPenSubmenuOpen = value;
                OnPropertyChanged("IsHighlighterPenSubmenuOpen");
            }
        }

        public bool IsEnjoySubmenuOpen
        {
            get => model.IsEnjoySubmenuOpen;
            set
            {
                model.IsEnjoySubmenuOpen = value;
                OnPropertyChanged("IsEnjoySubmenuOpen");
            }
        }

        public bool IsSettingSubmenuOpen
        {
            get => model.IsSettingSubmenuOpen;
            set
            {
                model.IsSettingSubmenuOpen = value;
                OnPropertyChanged("IsSettingSubmenuOpen");
            }
        }

        /// <summary>
        /// These brush setters compare by reference and skip notification when the same brush
        /// instance is assigned again.
        /// </summary>
        public Brush SelectBackground
        {
            get => model.SelectBackground;
            set
            {
                if (value == model.SelectBackground)
                {
                    return;
                }
                model.SelectBackground = value;
                OnPropertyChanged("SelectBackground");
            }
        }

        public Brush WhitePenBackground
        {
            get => model.WhitePenBackground;
            set
            {
                if (value == model.WhitePenBackground)
                {
                    return;
                }
                model.WhitePenBackground = value;
                OnPropertyChanged("WhitePenBackground");
            }
        }

        public Brush HighlighterBackground
        {
            get => model.HighlighterBackground;
            set
            {
                if (value == model.HighlighterBackground)
                {
                    return;
                }
                model.HighlighterBackground = value;
                OnPropertyChanged("HighlighterBackground");
            }
        }

        public Brush EraserBackground
        {
            get => model.EraserBackground;
            set
            {
                if (value == model.EraserBackground)
                {
                    return;
                }
                model.EraserBackground = value;
                OnPropertyChanged("EraserBackground");
            }
        }

        public Brush TouchBackground
        {
            get => model.TouchBackground;
            set
            {
                if (value == model.TouchBackground)
                {
                    return;
                }
                model.TouchBackground = value;
                OnPropertyChanged("TouchBackground");
            }
        }

        /// <summary>
        /// Exposes the model's SubMenuLocation under the name PlacementMode; the notification
        /// string must stay PlacementMode so bindings to this property refresh. The enum is
        /// compared by value, unlike the brushes above.
        /// </summary>
        public System.Windows.Controls.Primitives.PlacementMode PlacementMode
        {
            get => model.SubMenuLocation;
            set
            {
                if (model.SubMenuLocation == value)
                {
                    return;
                }
                model.SubMenuLocation = value;
                OnPropertyChanged("PlacementMode");
            }
        }

        /// <summary>
        /// Each command getter builds a new command instance on every read, bound to the canvas
        /// view model current at that moment.
        /// </summary>
        public ICommand SetEditingMode => new ChangeInputModeCommand(InkCanvasControl.ViewModel, this);

        /// <summary>
        /// Undo and Redo are built with no arguments, so unlike the other commands they take no
        /// view model from here.
        /// </summary>
        public ICommand Undo => new UndoCommand();

        public ICommand Redo => new RedoCommand();

        /// <summary>
        /// If InkCanvasControl.ViewModel is still null when this getter is read, the command is
        /// built with null for the canvas view model.
        /// </summary>
        public ICommand Clear => new ClearCanvasCommand(InkCanvasControl.ViewModel, this);

        public ICommand Save => new SaveCommand(InkCanvasControl.ViewModel);

        public ICommand SetMainMenuAnchor => new SetLocationCommand(InkCanvasControl.ViewModel, this);

        public ICommand EnabledTouch => new EnabledTouchCommand(InkCanvasControl.ViewModel, this);

        public ICommand Close => new CloseCommand(InkCanvasControl.ViewModel);

        /// <summary>
        /// Ink mode highlights the pen button if the whiteboard pen is enabled, else the
        /// highlighter button. None also highlights the pen button. Other modes change nothing, and
        /// no other background is cleared here.
        /// </summary>
        private void EditingMode(System.Windows.Controls.InkCanvasEditingMode editingMode)
        {
            // The brush is read once and the same instance is assigned, so a button that already
            // holds it raises no notification through the reference check in the brush setters.
            Brush selectedBackgroundColor = Common.SelectedBackgroundColor;
            switch (editingMode)
            {
                case System.Windows.Controls.InkCanvasEditingMode.Ink:
                    // The choice rests on the configuration's pen state, not on the current
                    // drawing attributes. Example: with the whiteboard pen disabled, Ink mode
                    // highlights the highlighter button instead.
                    if (InkCanvasControl.ViewModel.ConfiguretionModel.WhiteBoardPen.IsEnabled)
                    {
                        WhitePenBackground = selectedBackgroundColor;
                        break;
                    }
                    HighlighterBackground = selectedBackgroundColor;
                    break;

                case System.Windows.Controls.InkCanvasEditingMode.Select:
                    SelectBackground = selectedBackgroundColor;
                    break;

                case System.Windows.Controls.InkCanvasEditingMode.EraseByStroke:
                    EraserBackground = selectedBackgroundColor;
                    break;

                case System.Windows.Controls.InkCanvasEditingMode.None:
                    WhitePenBackground = selectedBackgroundColor;
                    break;
            }
        }

        /// <summary>
        /// Each call first resets to the bottom layout, so locations without a case, including
        /// Bottom, end up with the bottom-centred toolbar and submenus opening upward.
        /// </summary>
        private void SetMenuLocation(MenuLocation menuLocation)
        {
            // Resetting first means each call starts from the same base, so a previous Left or
            // Right layout does not leak vertical orientation into a Top layout.
            Orientation = System.Windows.Controls.Orientation.Horizontal;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            PlacementMode = System.Windows.Controls.Primitives.PlacementMode.Top;
            switch (menuLocation)
            {
                // Top keeps the horizontal, centred toolbar from the reset and only moves it to
                // the top edge, with submenus opening below it.
                case MenuLocation.Top:
                    {
                        VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        PlacementMode = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                        break;
                    }
                case MenuLocation.Left:
                    {
                        // Left and Right both switch to a vertical toolbar centred on its edge;
                        // only the horizontal alignment and submenu direction differ.
                        Orientation = System.Windows.Controls.Orientation.Vertical;
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        PlacementMode = System.Windows.Controls.Primitives.PlacementMode.Right;
                        break;
                    }
                case MenuLocation.Right:
                    {
                        Orientation = System.Windows.Controls.Orientation.Vertical;
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        // The right-hand toolbar opens submenus to the left, towards the screen.
                        PlacementMode = System.Windows.Controls.Primitives.PlacementMode.Left;
                        break;
                    }
            }
        }
    }
}
