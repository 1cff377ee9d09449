/*
 * Switches the ink canvas between white board pen, highlighter, select and erase input based on a
 * string parameter, and keeps the menu's button backgrounds and submenus in step. Every run first
 * resets all four button backgrounds. The matching case then marks one button as selected, and the
 * closing lines apply the mode, turn off shape insertion and hide the selection menu. Clicking the
 * tool that is already active toggles its submenu, while clicking any other tool closes that
 * submenu.
 */
namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示变换绘图控件输入模式的命令对象.
    /// </summary>
    internal class ChangeInputModeCommand : IrrevocableCommand
    {
        private readonly InkCanvasViewModel inkCanvasViewModel;
        private readonly MenuViewModel menuViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeInputModeCommand"/> class.
        /// 初始化 <see cref="ChangeInputModeCommand"/>的新实例
        /// </summary>
        /// <param name="viewModel">绘制控件的 ViewModel 对象.</param>
        /// <param name="menuViewModel">菜单控件的 ViewModel 对象.</param>
        public ChangeInputModeCommand(InkCanvasViewModel viewModel, MenuViewModel menuViewModel)
        {
            this.inkCanvasViewModel = viewModel;
            this.menuViewModel = menuViewModel;
        }

        /// <inheritdoc/>
        public override void Execute(object parameter)
        {
            // All four backgrounds go back to the default first, so at most one button ends up
            // highlighted; an unknown parameter leaves none highlighted.
            this.menuViewModel.SelectBackground = Common.DefaultBackgroundColor;

            this.menuViewModel.WhitePenBackground = Common.DefaultBackgroundColor;

            this.menuViewModel.HighlighterBackground = Common.DefaultBackgroundColor;

            this.menuViewModel.EraserBackground = Common.DefaultBackgroundColor;

            // Ink is the default, so both pen cases and any unrecognised parameter end in Ink
            // mode; only Select and Erase override it.
            InkCanvasInputMode mode = InkCanvasInputMode.Ink;

            switch (parameter.ToString())
            {
                // The submenu test reads the current DrawingAttributes and InputMode before they
                // are replaced below, so it sees the tool that was active before this click: a
                // second click on an active white board pen opens the submenu, and any other click
                // closes it.
                case "WhiteBoardPen":
                    // 当前已是白板笔墨迹模式时打开子菜单
                    if (!this.menuViewModel.IsCommonSubmenuOpen && !this.inkCanvasViewModel.DrawingAttributes.IsHighlighter && this.inkCanvasViewModel.InputMode == InkCanvasInputMode.Ink)
                    {
                        this.menuViewModel.IsCommonSubmenuOpen = true;
                    }
                    else
                    {
                        this.menuViewModel.IsCommonSubmenuOpen = false;
                    }

                    this.menuViewModel.WhitePenBackground = Common.SelectedBackgroundColor;
                    // The configuration's white board and highlighter flags are set as a pair so
                    // that only one is enabled, then the drawing attributes are rebuilt from the
                    // stored pen settings.
                    this.inkCanvasViewModel.ConfiguretionModel.WhiteBoardPen.IsEnabled = true;
                    this.inkCanvasViewModel.ConfiguretionModel.Highlighter.IsEnabled = false;
                    this.inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(this.inkCanvasViewModel.WhiteBoardPen);
                    break;
                case "HighlighterPen":
                    // This is the same toggle as for the white board pen, but the submenu only
                    // opens when the active attributes are already a highlighter.
                    if (!this.menuViewModel.IsHighlighterPenSubmenuOpen && this.inkCanvasViewModel.DrawingAttributes.IsHighlighter && this.inkCanvasViewModel.InputMode == InkCanvasInputMode.Ink)
                    {
                        this.menuViewModel.IsHighlighterPenSubmenuOpen = true;
                    }
                    else
                    {
                        this.menuViewModel.IsHighlighterPenSubmenuOpen = false;
                    }

                    this.inkCanvasViewModel.ConfiguretionModel.Highlighter.IsEnabled = true;
                    this.inkCanvasViewModel.ConfiguretionModel.WhiteBoardPen.IsEnabled = false;
                    this.menuViewModel.HighlighterBackground = Common.SelectedBackgroundColor;
                    this.inkCanvasViewModel.DrawingAttributes = DrawingAttributesFactory.Initialize(this.inkCanvasViewModel.HighlighterPen);
                    break;
                // Select changes no submenu and no drawing attributes; it only highlights its
                // button and switches the mode.
                case "Select":
                    this.menuViewModel.SelectBackground = Common.SelectedBackgroundColor;
                    mode = InkCanvasInputMode.Select;
                    break;
                case "Erase":
                    // The eraser submenu opens only when erase mode was already active and the
                    // submenu was closed; switching in from another mode closes it.
                    if (this.inkCanvasViewModel.InputMode == InkCanvasInputMode.Erase && !this.menuViewModel.IsEraseSubmenuOpen)
                    {
                        this.menuViewModel.IsEraseSubmenuOpen = true;
                    }
                    else
                    {
                        this.menuViewModel.IsEraseSubmenuOpen = false;
                    }

                    mode = InkCanvasInputMode.Erase;
                    this.menuViewModel.EraserBackground = Common.SelectedBackgroundColor;
                    break;
                default:
                    break;
            }

            // These lines run after the switch for every parameter, so pressing any tool button
            // turns off shape insertion and hides any open selection menu.
            this.inkCanvasViewModel.InputMode = mode;
            this.inkCanvasViewModel.IsInsertShape = false;
            this.inkCanvasViewModel.HideSelectionMenuControl();
        }
    }
}
